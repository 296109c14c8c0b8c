/*
 * Holds inspector-set references for one shop entry's images, texts and buy button, plus an index
 * and level; it has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolShopOne : MonoBehaviour
{
	public Image img1;
    public Text nm;
    public Text desc;
    public Text price;
	public Image img_buy;
	public Image img_lock;
	public Button btn_buy;
	public Text text_get;
	public int idx=0;
	public int lv = 0;

	void Start () {
	}
}
