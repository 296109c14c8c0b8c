/*
 * Shows a message that rises and fades. msg resets the text, position and full alpha. Update then
 * holds for stoptime, eases alpha toward 0 and position toward (0, 150, 0), and returns the object
 * to CEffectPools once within one unit of that target.
 */
using UnityEngine;
using UnityEngine.UI;

public class msgBoxEffect: MonoBehaviour {
	public Text desc;
	public Image img;
	public int ResGID = 0;
	Color nowTextColor = new Color();
	Color nowImgColor = new Color();
	float alphanow = 1.0f;
	int stat = 0;
	float waittime;
	float alphaspd = 0.003f;
	float movespd = 0.003f;
	float stoptime = 1.5f;
	Vector3 to = new Vector3 (0f,150f,0f);
	Vector3 upPos;
	
	void Start () {
	}
	public void msg(string msg)
	{
		stat = 0;
		desc.text = msg;
		transform.localPosition = Vector3.zero;
		nowTextColor = desc.color;
		nowImgColor = img.color;
		alphanow = 1f;
		nowTextColor.a = alphanow;
		nowImgColor.a = alphanow;
		desc.color = nowTextColor;
		img.color = nowImgColor;
	}
	
	float gtime;
	
	// Update is called once per frame
	void Update () {
		if(stat == 2)
			return;
		if(stat == 0)
		{
			stat = 1;
			waittime = Time.time + stoptime;
			gtime = Time.time;
		}
		if(stat == 2)
			return;
		if(waittime > Time.time)
			return;
		upPos = transform.localPosition;
		
		// The easing factor grows with time since the hold began. With gravity -9.81, 2 s in gives
		// 19.62, so each frame alpha moves 19.62 * 0.003, about 0.059, of the way to 0.
		float chaV = -Physics.gravity.y * (Time.time - gtime);
		alphanow = Mathf.Lerp(alphanow,0,chaV * alphaspd);
		nowTextColor.a = alphanow;
		nowImgColor.a = alphanow;
		desc.color = nowTextColor;
		img.color = nowImgColor;
		
		upPos = Vector3.Lerp(upPos,to,chaV* movespd);
		transform.localPosition = upPos;
		
		float disV = (upPos - to). magnitude;
		if(disV < 1f)
		{
			stat = 2;
			CEffectPools.Instance.PutInPools(ResGID,transform);
		}
		
	}
}
