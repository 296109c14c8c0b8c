/*
 * Handles left-button input on the play field each frame. Taps are ignored while the tutorial's
 * front is up, or while its overlay is up and back reports the spot as not clickable. Otherwise a
 * tap on a named object opens that feature, and a press on a cat place starts a drag that follows
 * the pointer. A release, or cancelDrag set by gameRoot on pause, drops the cat on another place
 * or the recycle object through catManager.catToCat and then calls resetPlace. initDragCat must
 * run first to set inst and the camera.
 */
using System;
using UnityEngine;

public class DragCat : MonoBehaviour
{
	public bool isMouseDown;
	Vector3 offset;
	public bool startDrag;
	public int startDragid;
	catObject nowCat;
	private Camera maincamera;
    private static DragCat _instance;
    public static DragCat inst
    {
        get
        { return _instance; }
        set
        { _instance = value; }
    }
    public bool cancelDrag;
	// Use this for initialization
	void Start () {
	}

    public void initDragCat()
    {
        DragCat.inst = this;
        maincamera = Camera.main;
    }
	 bool dont;
	// Update is called once per frame
	void Update () {
		dont = false;
		if(CGuideClip.inst.back.gameObject.activeSelf)
		{
			if(!CGuideClip.inst.back.LocationCanClick)
			{
				dont = true;
			}
		}
		if(CGuideClip.inst.front.gameObject.activeSelf)
		{
			dont = true;
		}
		// If the dragged place's id changes mid-drag, the highlight moves from the old id to the
		// new one.
		if(startDragid >0 && nowCat != null && nowCat.id != startDragid)
		{
			catManager.inst.showSphere(nowCat.place,startDragid,false);
			startDragid = nowCat.id;
			catManager.inst.showSphere(nowCat.place, nowCat.id);
		}
		if(Input.GetMouseButtonDown(0) && isMouseDown == false && dont == false)
		{
			//射线法
			RaycastHit2D hit = Physics2D.Raycast(maincamera.ScreenToWorldPoint(Input.mousePosition),Vector2.zero,float.PositiveInfinity);
			// The ray has zero direction, so it tests only the point under the pointer. Returning
			// on shop, box, level-up and cat-show taps leaves isMouseDown false, so no drag
			// starts. A cat-home tap reports action 8 and, unless places are full, falls through
			// and starts a press.
			if(hit.collider != null)
			{
				string hitname = hit.collider.transform.name;
				if(hitname.Equals("shop"))
				{
					UIMain.inst.shopUI.showShopUI();
					return;
				}
				else if(hitname.Equals("box"))
				{
					gameRoot.inst.HeroPlayer.onlineGet();
					return;
				}
				else if (hitname.Equals("cathomeRoot"))
				{
					NetLiving player = gameRoot.inst.HeroPlayer;
					CGuideClip.inst.checkFinish(8);
					if (player.userCom.placeFulled)
					{
						UIMain.inst.showFulltip();
						return;
					}
					else
					{
						player.buyCat(UIMain.inst.catHomeIdx);
					}
				}
				else if (hitname.Equals("lvupRoot"))
				{
					UIMain.inst.disableLvUp();
					return;
				}
				else if (hitname.Equals("catShow"))
				{
					UIMain.inst.catshowUI.initCatShowUI(gameRoot.inst.HeroPlayer);
					return;
				}
			}
			isMouseDown = true;
		}
		if(Input.GetMouseButtonUp(0) || cancelDrag)
		{
			cancelDrag = false;
			// Only a drag that began on a place holding a cat (id above 0) is dropped; a parent
			// name such as cat_7 gives place 7.
			if(startDrag && nowCat.id>0)
			{
				startDragid = 0;
				catManager.inst.showSphere(nowCat.place,nowCat.id,false);
				RaycastHit2D hit = Physics2D.Raycast(maincamera.ScreenToWorldPoint(Input.mousePosition),Vector2.zero,float.PositiveInfinity);
				if(hit.collider != null)
				{
					string hitname = hit.collider.transform.parent.name;
					if(hitname.Contains("cat"))
					{
						string strid = hitname.Replace ("cat_",string.Empty);
						if(strid.Length >0)
						{
							int placeid = int.Parse(strid);
							catObject _c = catManager.inst.getCat(placeid);
							NetLiving player = gameRoot.inst.HeroPlayer;
							// While newbie is 0 to 3, a drop on an empty place (id 0) shows a
							// message instead of moving the cat.
							if(_c.id == 0 && player.userData.newbie != -1 && player.userData.newbie < 4)
							{
								Fun.Msg(Language.GetLang(1503));
							}
							else
							{
								catManager.inst.catToCat(_c.place,nowCat.place);
							}
						}
					}
					else if(hitname.Contains("recycle_root"))
					{
						// A drop on the recycle object passes -1 as the target place.
						catManager.inst.catToCat(-1,nowCat.place);
					}
				}
			}
			isMouseDown = false;
			startDrag = false;
			resetCat();
		}
		if(isMouseDown == true)
		{
			if(startDrag == false)
			{
				// The first held frame picks the place under the pointer. startDrag is set even
				// for an empty place, which then follows the pointer but is never dropped.
				RaycastHit2D hit = Physics2D.Raycast(maincamera.ScreenToWorldPoint(Input.mousePosition),Vector2.zero,float.PositiveInfinity);
				if(hit.collider != null)
				{
					string hitname = hit.collider.transform.parent.name;
					if(hitname.Contains("cat"))
					{
						string strid = hitname.Replace ("cat_",string.Empty);
						if(strid.Length >0)
						{
							int id = int.Parse(strid);
							nowCat = catManager.inst.getCat(id);
							startDrag = true;
							if(nowCat.id>0)
							{
								startDragid = nowCat.id;
								catManager.inst.showSphere(nowCat.place,nowCat.id);
							}

						}
					}
				}
			}
			if(startDrag)
			{
				MoveCat();
			}
		}
			
	}
	
	private void MoveCat()
	{
		offset = maincamera.ScreenToWorldPoint(Input.mousePosition);
		offset.z = nowCat.catAlpha.position.z-1;
		nowCat.catMove.position = offset;
	}
	private void resetCat()
	{
		if(nowCat!=null)
		{
			nowCat.resetPlace();
			nowCat = null;
		}
	}
		
}
