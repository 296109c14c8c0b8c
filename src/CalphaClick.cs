using UnityEngine.UI;
using UnityEngine;

public class CalphaClick : MonoBehaviour {

	// Use this for initialization
	void Start () {

        //透明度检测接触
        Image imgComp = GetComponent<Image>();
        // Touches on pixels with alpha below 0.1 pass through this image. This requires a readable
        // texture.
        imgComp.alphaHitTestMinimumThreshold = 0.1f;
    }
}
