using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cat row's view in the shop; idx is the cat id.
/// </summary>
public class CatShopOne : MonoBehaviour
{
	public Text nm;
	public Text price;
	public Image img;
	public Image img_coop;
	public Image img_ad;
	public Image img_buy;
	public Image img_buydiamond;
	public Image img_lock;
	public Image btn_image;
	public Image m;
	public Image t;
	public Button btn_buy;
	public int idx = 0;
}
