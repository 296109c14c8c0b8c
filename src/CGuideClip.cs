/*
 * Runs a fixed tutorial. InitClips builds an ordered list of steps from the piece types declared
 * here, then opens the step index held in the player's save. Other code reports actions through
 * checkFinish. An action whose type equals the open step's guidefinish advances heroStep, updates
 * saved progress and lets next close the old step and open the new one. Opening is a coroutine
 * that waits for the step's delay and for offgetUI to close before showing any piece. Update
 * animates the hand and reports each left mouse release as action 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base type for tutorial pieces; guidetype tells which subclass a piece is.
/// zone 0 uses coordinates local to the guide. zone 1 uses coordinates relative to topUILeft.
/// </summary>
public class CGuide
{
    public int guidetype = 0;
    public int zone = 0;
    public CGuide() { }
    public CGuide(int _zone)
    {
        zone = _zone;
    }
}

/// <summary>
/// Text box piece: opening puts readme into readmetext and places readmeObj at the local position
/// at; closing hides readmeObj.
/// </summary>
public class CGuideReadme : CGuide
{
    public Vector3 at;
    public string readme = string.Empty;
    public CGuideReadme() : base(0) { }
    public CGuideReadme(int _zone) : base(_zone) { }
}

/// <summary>
/// Hand piece: placeFrom and placeTo are place indices whose positions come from
/// catManager.getCatPos when the step opens, and Update then loops the hand between them.
/// </summary>
public class CGuideHand : CGuide
{
    public int placeFrom = 0;
    public int placeTo = 0;
    public CGuideHand() : base(0) { }
    public CGuideHand(int _zone) : base(_zone) { }
}

/// <summary>
/// Prefab piece: perfab is loaded from perfabPath when the step list is built, a new instance goes
/// into obj on every open and is destroyed on close, and rot becomes its local Euler angles.
/// </summary>
public class CGuideMovie : CGuide
{
    public string perfabPath;
    public UnityEngine.Object perfab;
    public Vector3 at;
    public Vector3 rot;
    public GameObject obj;
    public CGuideMovie() : base(0) { }
    public CGuideMovie(int _zone) : base(_zone) { }
}

/// <summary>
/// Overlay piece: at, size and radius go to back.changePlace; zone 0 passes them unchanged, while
/// zone 1 first converts at from topUILeft space into the 0 to 1 range.
/// </summary>
public class CGuideBlackGround : CGuide
{
    public Vector2 at;
    public Vector2 size;
    public float radius;
    public CGuideBlackGround() : base(0) { }
    public CGuideBlackGround(int _zone) : base(_zone) { }
}

/// <summary>
/// One-off action run when the step opens; only eventId 1 is acted on, and it moves lastOnlineFree
/// to one day before Fun.Now.
/// </summary>
public class CGuideEvent : CGuide
{
    public int eventId;
    public CGuideEvent() : base(0) { }
    public CGuideEvent(int _zone) : base(_zone) { }
}

/// <summary>
/// One tutorial step: an ordered list of pieces plus settings for saving, opening, delay and the
/// next overlay.
/// guidefinish is the action type that completes the step. guidesave 1 (the default) stores the
/// next step index. guidestepsaveAdd adds to saved progress. nextblack 1 keeps the overlay up when
/// the step closes.
/// </summary>
public class CGuideStep
{
    public List<CGuide> clips = new List<CGuide>();
    public int guidesave = 1;
    public int guidefinish;
    public int opentype;
    /// <summary>
    /// Seconds the opening coroutine waits before showing the step's pieces.
    /// </summary>
    public float delayTime;
    public int nextblack;
    public int guidestepsaveAdd = 0;
    public void add(CGuide g)
    {
        clips.Add(g);
    }
}

public class CGuideClip : MonoBehaviour
{
	public CGuideImage back;
	public Image front;
	public GameObject readmeObj;
	public Text readmetext;

	const float handStopTime = 1.0f;

	/// <summary>
	/// -1 while no hand is shown; 0 to 3 are the phases of the hand loop run in Update.
	/// </summary>
	public int handStat = -1;
	public float handBeginTime;

	public GameObject handObj;
	public Animator handAnimator;
	public Vector3 handAtNow;
	public Vector3 handFrom;
	public Vector3 handTo;


	List<CGuideStep> steps = new List<CGuideStep>();
	/// <summary>
	/// Index of the step currently on screen, or -1 before the first open.
	/// </summary>
	public int nowStep = -1;
	/// <summary>
	/// Index of the step the player should be on, started from userData.newbie. -1 means the
	/// tutorial is over and stops next, checkFinish and Update; any other value is used directly as
	/// an index into steps.
	/// </summary>
	public int heroStep = -1;
	// False while the open step still waits on its delay or on offgetUI.
	bool stepShown;
	public Transform topUILeft;
	public Transform centerUI;

	NetLiving hero;
	/// <summary>
	/// Side length, in centerUI local units, of the square that zone 1 overlay positions are mapped
	/// onto; the square is centred on centerUI's origin.
	/// </summary>
	const float blackSize = 3000.0f;
	static CGuideClip _instance;
	public static CGuideClip inst
	{
		get
		{
			return _instance;
		}
		set
		{
			_instance = value;
		}
	}
	// Use this for initialization
	void Start()
	{
		_instance = this;
	}

	/// <summary>
	/// Builds 14 steps in a fixed order and then opens the saved one. A step's position in steps is
	/// what userData.newbie stores, so inserting or reordering steps changes where a saved value
	/// resumes.
	/// </summary>
	public void InitClips(NetLiving _hero)
	{
		hero = _hero;

		heroStep = hero.userData.newbie;
		CGuideStep s;
		CGuide c;

		s = new CGuideStep();
		s.guidefinish = 0;
		s.opentype = 0;
		c = new CGuideReadme();
		(c as CGuideReadme).readme = Language.GetLang(1801);
		(c as CGuideReadme).at = Vector3.zero;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 0;
		s.opentype = 0;
		s.nextblack = 1;

		c = new CGuideReadme();
		(c as CGuideReadme).readme = Language.GetLang(1802);
		(c as CGuideReadme).at = Vector3.zero;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 8;
		s.opentype = 0;
		s.nextblack = 1;

		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(0, -3.5f, 0);
		s.add(c);

		// Zone 0 overlay values are passed unchanged to back.changePlace when the step opens.
		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.5f, 0.725f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.5f);
		(c as CGuideBlackGround).radius = 0.01f;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 1;
		s.opentype = 0;

		s.guidestepsaveAdd = 1;
		s.nextblack = 1;

		c = new CGuideReadme();
		(c as CGuideReadme).readme = Language.GetLang(1803);
		(c as CGuideReadme).at = new Vector3(-0.52f,3.35f,0);
		s.add(c);

		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.43f, 0.46f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.3f);
		(c as CGuideBlackGround).radius = 0.025f;
		s.add(c);

		
		c = new CGuideHand();
		(c as CGuideHand).placeFrom = 0;
		(c as CGuideHand).placeTo = 1;
		s.add(c);

		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 13;
		s.opentype = 0;
		s.delayTime = 1.0f;
		// With guidesave 0, finishing does not write heroStep to the save, so a reload resumes at
		// the last saved index.
		s.guidesave = 0;
		s.nextblack = 1;
		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(0, -3.0f, 0);
		s.add(c);

		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.5f, 0.665f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.2f);
		(c as CGuideBlackGround).radius = 0.04f;
		s.add(c);

		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 2;
		s.opentype = 0;
		s.guidesave = 0;
		s.nextblack = 1;
		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(2.43f, -3.88f, 0);
		s.add(c);
		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.62f, 0.72f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.5f);
		(c as CGuideBlackGround).radius = 0.01f;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 9;
		s.opentype = 0;
		s.guidesave = 0;
		s.nextblack = 1;
		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(1.35f, 5f, 0);
		s.add(c);
		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.567f, 0.286f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.2f);
		(c as CGuideBlackGround).radius = 0.02f;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 10;
		s.opentype = 0;
		s.guidesave = 0;
		// When newbie holds 5, finishing this step (index 7) adds 4 and saves 9, so a reload skips
		// index 8 and resumes at 9.
		s.guidestepsaveAdd = 4;
		s.nextblack = 1;
		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(-1.3f, 4f, 0);
		s.add(c);
		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.432f, 0.356f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.4f);
		(c as CGuideBlackGround).radius = 0.025f;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 11;
		s.opentype = 0;
		s.guidesave = 0;
		s.nextblack = 1;
		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(2f, 5.4f, 0);
		(c as CGuideMovie).rot = new Vector3(0, 0, 90);
		s.add(c);
		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.634f, 0.24f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.5f);
		(c as CGuideBlackGround).radius = 0.003f;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 4;
		s.opentype = 0;
		s.guidesave = 0;
		s.nextblack = 1;

		c = new CGuideReadme();
		(c as CGuideReadme).readme = Language.GetLang(1805);
		(c as CGuideReadme).at = new Vector3(0, 0, 0);
		s.add(c);

		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));

		(c as CGuideMovie).at = new Vector3(151, -328f, 0);
		(c as CGuideMovie).rot = new Vector3(0, 0, -90);
		(c as CGuideMovie).zone = 1;
		s.add(c);

		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector3(64, -332, 0);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.5f);
		(c as CGuideBlackGround).radius = 0.005f;
		(c as CGuideBlackGround).zone = 1;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 5;
		s.opentype = 0;
		s.guidesave = 0;
		// When newbie holds 9, finishing this step (index 9) adds 3 and saves 12.
		s.guidestepsaveAdd = 3;
		s.nextblack = 1;
		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(1.12f, -2.94f, 0);
		s.add(c);
		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.552f, 0.66f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.5f);
		(c as CGuideBlackGround).radius = 0.01f;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 12;
		s.opentype = 0;
		s.guidesave = 0;
		s.nextblack = 1;
		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(2.44f, 4f, 0);
		s.add(c);
		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.615f, 0.33f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.5f);
		(c as CGuideBlackGround).radius = 0.003f;
		s.add(c);
		steps.Add(s);

		s = new CGuideStep();
		s.guidefinish = 6;
		s.opentype = 0;
		s.guidesave = 0;
		s.nextblack = 1;

		c = new CGuideReadme();
		(c as CGuideReadme).readme = Language.GetLang(1806);
		(c as CGuideReadme).at = new Vector3(0,0,0);
		s.add(c);

		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(2.24f, 2.88f, 0);
		s.add(c);
		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.605f, 0.39f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.5f);
		(c as CGuideBlackGround).radius = 0.006f;
		s.add(c);

		c = new CGuideEvent();
		(c as CGuideEvent).eventId = 1;
		s.add(c);

		steps.Add(s);



		// The last step keeps guidesave 1 and nextblack 0. Finishing it ends the tutorial, and
		// close hides the overlay because nextblack is 0.
		s = new CGuideStep();
		s.guidefinish = 7;
		s.opentype = 0;

		c = new CGuideMovie();
		(c as CGuideMovie).perfabPath = "Perfab/guide_arrow";
		(c as CGuideMovie).perfab = Resources.Load((c as CGuideMovie).perfabPath, typeof(GameObject));
		(c as CGuideMovie).at = new Vector3(0, -2.37f, 0);
		s.add(c);

		c = new CGuideBlackGround();
		(c as CGuideBlackGround).at = new Vector2(0.5f, 0.64f);
		(c as CGuideBlackGround).size = new Vector2(0.5f, 0.3f);
		(c as CGuideBlackGround).radius = 0.025f;
		s.add(c);
		steps.Add(s);



		next ();
	}

	/// <summary>
	/// Undoes, for each piece of nowStep, what opening showed. The overlay stays active when
	/// nextblack is 1. Front is not touched here; the next opening sets it.
	/// </summary>
	void close()
	{
		CGuideStep step = steps[nowStep];
		for (int a = 0; a < step.clips.Count; a++)
		{
			CGuide clip = step.clips[a];
			Type type = clip.GetType();

			if (type==typeof(CGuideReadme))
			{
				readmeObj.SetActive(false);
			}
			if (type == typeof(CGuideHand))
			{
				handStat = -1;
				handObj.SetActive(false);
			}
			if (type==typeof(CGuideMovie))
			{
				GameObject.Destroy(((CGuideMovie)(clip)).obj);
			}
			if (type == typeof(CGuideBlackGround))
			{
				if (step.nextblack == 0)
					back.gameObject.SetActive(false);
			}
		}
	}

	void open()
	{
		stepShown = false;
		StartCoroutine(opening());
	}

	/// <summary>
	/// Waits delayTime seconds, then one frame at a time until offgetUI is inactive. It then
	/// reports the step index through OnMission, shows each piece in list order and finally sets
	/// stepShown.
	/// </summary>
	IEnumerator opening()
	{
		CGuideStep step = steps[nowStep];
		yield return new WaitForSeconds(step.delayTime);
		while (UIMain.inst.offgetUI.gameObject.activeSelf)
		{
			yield return 0;
		}
		
		Velriria.TalkingData.OnMission(0,nowStep.ToString(),"");

		bool haveblack = false;
		for (int a = 0; a < step.clips.Count; a++)
		{
			CGuide clip = step.clips[a];
			Type type = clip.GetType();

			if (type == typeof(CGuideReadme))
			{
				readmetext.text = (clip as CGuideReadme).readme;
				readmeObj.transform.localPosition = (clip as CGuideReadme).at ;
				readmeObj.SetActive(true);

			}
			if(type==typeof(CGuideEvent))
			{
				if((clip as CGuideEvent).eventId == 1)
				{
					hero.userCom.lastOnlineFree = Fun.Now.AddDays(-1);
				}
			}
			if (type == typeof(CGuideHand))
			{
				handObj.SetActive(true);
				handAnimator.SetInteger("down", 0);
				// Restarts the hand loop in phase 0 at the first place, with the animator's down
				// value cleared.
				handStat = 0;
				handBeginTime = Time.time;
				handFrom = catManager.inst.getCatPos((clip as CGuideHand).placeFrom);
				handAtNow = handFrom;
				handTo = catManager.inst.getCatPos((clip as CGuideHand).placeTo);
				handObj.transform.localPosition = handAtNow;
			}
			if (type==typeof(CGuideMovie))
			{
				// Each opening makes a new instance under this object. Because SetParent is called
				// with false, the local position and angles set next are relative to this object.
				UnityEngine.Object obj = (clip as CGuideMovie).perfab;
				(clip as CGuideMovie).obj = (GameObject)Instantiate(obj);

				(clip as CGuideMovie).obj.transform.SetParent(transform, false);
				if ((clip as CGuideMovie).zone==1)
				{
					// With zone 1, at is turned from topUILeft's local space into a world
					// position; rot still applies as local angles.
					Vector3 originPos = topUILeft.transform.TransformPoint(Vector3.zero + (clip as CGuideMovie).at);
					(clip as CGuideMovie).obj.transform.position = originPos;
				}
				else
					(clip as CGuideMovie).obj.transform.localPosition = (clip as CGuideMovie).at;

				(clip as CGuideMovie).obj.transform.localEulerAngles = (clip as CGuideMovie).rot;
				if (!(clip as CGuideMovie).obj.activeSelf)
				{
					(clip as CGuideMovie).obj.SetActive(true);
				}
			}
			if (type == typeof(CGuideBlackGround))
			{
				haveblack = true;
				if ((clip as CGuideBlackGround).zone == 1)
				{
					// Converts at from topUILeft space to world space, then into centerUI local
					// space. There x from -1500 to 1500 maps to 0 to 1 and y is flipped. Example:
					// a centerUI local point (300, -300) gives ((300+1500)/3000, (1500+300)/3000)
					// = (0.6, 0.6).
					Vector3 atFrom = new Vector3((clip as CGuideBlackGround).at.x,(clip as CGuideBlackGround).at.y,0);
					Vector3 atTo = topUILeft.transform.TransformPoint(atFrom);
					Vector3 atToLocal = centerUI.transform.InverseTransformPoint(atTo);
					Vector2 new_at = new Vector2((atToLocal.x+1500)/blackSize,(1500-atToLocal.y)/blackSize);
					back.changePlace(new_at, (clip as CGuideBlackGround).size, (clip as CGuideBlackGround).radius);
				}
				else
				{
					back.changePlace((clip as CGuideBlackGround).at,(clip as CGuideBlackGround).size,(clip as CGuideBlackGround).radius);
				}
				if (!back.gameObject.activeSelf)
				{
					back.gameObject.SetActive(true);
				}
			}
		}
		// A step with no overlay piece shows front, and a step with one hides front. DragCat
		// ignores every tap while front is active, but Update here still reports mouse releases as
		// action 0.
		if (!haveblack)
		{
			if (!front.gameObject.activeSelf)
			{
				front.gameObject.SetActive(true);
			}
		}
		else
		{
			if (front.gameObject.activeSelf)
			{
				front.gameObject.SetActive(false);
			}
		}
		stepShown = true;
	}

	/// <summary>
	/// Opens heroStep if it differs from nowStep, closing nowStep first when one is open. It does
	/// nothing when the tutorial is over or the step is already open.
	/// </summary>
	public void next()
	{
		if (heroStep == -1)
		{
			return;
		}
		if (nowStep != heroStep)
		{
			if (nowStep != -1)
			{
				close();
			}
			nowStep = heroStep;
			open();
		}
	}

	/// <summary>
	/// On a matching action, heroStep moves up by one. newbie is set to heroStep when guidesave is
	/// 1 and is then raised by guidestepsaveAdd. Past the last step, both become -1 and the step
	/// closes before next is called.
	/// </summary>
	public void checkFinish(int type)
	{
		// An action before open() has shown the step does not count. Only an action that matches
		// this step's guidefinish moves the tutorial on.
		if (heroStep == -1 || !stepShown)
			return;
		CGuideStep step = steps[nowStep];
		if (step.guidefinish!=type)
			return;
		heroStep++;
		if(step.guidesave == 1)
		{
			hero.userData.newbie = heroStep;
		}

		// This is added after the save above. Example: finishing index 3 (guidesave 1, add 1)
		// gives heroStep 4 but newbie 5, so this session opens index 4 while a reload resumes at
		// 5.
		if (step.guidestepsaveAdd>0)
		{
			hero.userData.newbie+=step.guidestepsaveAdd;
		}
		// The saved -1 makes the next load start with heroStep -1, so nothing opens; next here
		// also returns at once.
		if (heroStep >= steps.Count)
		{
			heroStep = -1;
			hero.userData.newbie = -1;
			close();

			Debug.Log("所有引导结束");

		}
		next();

	}
	/// <summary>
	/// Does nothing until InitClips has set hero, or once the tutorial is over.
	/// </summary>
	void Update()
	{
		if (hero == null)
			return;
		if (heroStep == -1)
			return;
		// The hand loop is timed from handBeginTime. Phase 0 sets down to 1 after 0.5 s, and phase
		// 1 waits until handStopTime (1 s) has passed. Phase 2 slides the hand to handTo, and
		// phase 3 holds it there 1 s, then jumps back to handFrom and starts again.
		if (handStat!=-1)
		{
			float timeNow = Time.time;
			if (handStat == 0)
			{
				if (timeNow - handBeginTime > 0.5f)
				{
					
					handAnimator.SetInteger("down", 1);
					handStat = 1;
				}
			}
			else if(handStat == 1)
			{
				if(timeNow-handBeginTime>handStopTime)
				{
					handStat = 2;
				}
			}else if (handStat == 2)
			{
				// Each frame moves the hand by a fraction of the remaining distance, and that
				// fraction grows by 0.1 per second after handStopTime. At 3 s after handBeginTime
				// it is (3 - 1) * 0.1 = 0.2.
				handAtNow = Vector3.Lerp(handAtNow, handTo, (timeNow - handBeginTime - handStopTime)*0.1f);
				handObj.transform.localPosition = handAtNow;
				float dis = (handTo-handAtNow).magnitude;
				// The slide ends within 0.001 units of handTo, and the reset handBeginTime times
				// phase 3's one-second hold from here.
				if(dis<0.001f){
					handStat = 3;
					handBeginTime = timeNow;
					handAnimator.SetInteger("down", 0);
				}
			}else if (handStat==3)
			{
				if (timeNow - handBeginTime > 1)
				{
					handStat = 0;
					handBeginTime = timeNow;
					handAtNow = handFrom;
					handObj.transform.localPosition = handFrom;
				}
			}
		}
		// Steps 0 and 1 have guidefinish 0, so any release after one of them is shown moves past
		// it.
		if (Input.GetMouseButtonUp (0)) {
			checkFinish (0);
		}
	}
	
}
