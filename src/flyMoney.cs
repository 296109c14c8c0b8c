/*
 * Pops up a "+amount" label at a world position: StartFly resets text, alpha, scale and position,
 * then starts doIt, which grows the label to full size, fades it while drifting up, and returns it
 * to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class flyMoney : MonoBehaviour
{
	public Image moneyImage;
	public Text moneygetTxt;
	Vector3 constHeight=new Vector3(0,220f,0); //基础值，在此基础上向上飞

	Vector3 constFlyHeight=new Vector3(0,50f,0); //飞行高度参数
	float sizespeed=30f; //弹出时的动态速度
	float alphaspeed=0.03f; //露出时的淡出速度
	
	float nowAlpha;
	Vector3 nowSize;
	Vector3 nowat;
	Vector3 toPos;
	void Start ()
	{

	}
	public void StartFly(string money,Vector3 pos)
	{
		moneygetTxt.text=string.Format("+{0}",money);

		transform.position=pos;
		// The world position is read back as local so the upward offsets below apply in the
		// parent's space.
		nowat=transform.localPosition;
		nowat+=constHeight;
		toPos =nowat+constFlyHeight;
		nowAlpha=1;
		Color ic=moneyImage.color;
		Color tc=moneygetTxt.color;
		ic.a=tc.a=nowAlpha;
		moneyImage.color=ic;
		moneygetTxt.color=tc;
		transform.localPosition=nowat;
		nowSize=Vector3.one*0.1f;
		transform.localScale=nowSize;
		if(!gameObject.activeSelf)
			gameObject.SetActive(true);
		StartCoroutine(doIt());
	}

	IEnumerator doIt()
	{
		yield return new WaitForSeconds(0.1f);
		float magnitude=1;
		while(magnitude>0.001f)
		{
			yield return 0;
			// About half the remaining gap closes per frame at 60 fps; Lerp clamps its factor, so
			// a long frame snaps to full size.
			nowSize =Vector3.Lerp(nowSize,Vector3.one,sizespeed*Time.deltaTime);
			magnitude=(Vector3.one-nowSize).magnitude;
			transform.localScale=nowSize;
		}
		yield return new WaitForSeconds(0.2f);
		Color ic=moneyImage.color;
		Color tc=moneygetTxt.color;

		float gspeed=0f;
		float gtime=Time.time;
		while(nowAlpha>0.01f)
		{
			yield return 0;
			// Speed grows with elapsed time; with default gravity, 0.1s in gives a factor near
			// 0.03.
			gspeed=-Physics.gravity.y*(Time.time-gtime);
			nowAlpha=Mathf.Lerp(nowAlpha,0f,gspeed*alphaspeed);
			ic.a=nowAlpha;
			moneyImage.color=ic;
			tc.a=nowAlpha;
			moneygetTxt.color=tc;

			nowat=Vector3.Lerp (nowat,toPos,gspeed*alphaspeed);

			transform.localPosition=nowat;

		}
		CEffectPools.Instance.PutInPools(UIMain.inst.flyMoneyDefault.GetInstanceID(),transform);//回收
	}

}
