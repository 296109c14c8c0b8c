/*
 * Shows a confirmation overlay whose logo depends on the AdType passed to showAdEff. Each of the
 * five handled types loads its own sprite from Resources under images/online, then the overlay is
 * activated. Any other type returns from the switch before activation, so the overlay is left as
 * it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOnlineEffect : MonoBehaviour
{
    public Image logoImage;
    // Use this for initialization
    void Start()
    {
    }

    public void showAdEff(int type)
    {
        switch (type)
        {
            case AdType.getFreeCatPit:
                {
                    string imgPath = string.Format("images/online/{0}", "ad_freecat_img");
                    // Resources.Load returns null when nothing exists at the path, and logoImage
                    // then ends up with no sprite.
                    Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;
                    logoImage.sprite = sp;
                }
                break;
            case AdType.speedUpCatPit:
                {
                    string imgPath = string.Format("images/online/{0}", "ad_earning_img");
                    Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;
                    logoImage.sprite = sp;
                }
                break;
            case AdType.addSpeed:
                {
                    string imgPath = string.Format("images/online/{0}", "ad_speed_img");
                    Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;
                    logoImage.sprite = sp;
                }
                break;
            case AdType.get5x:
                {
                    string imgPath = string.Format("images/online/{0}", "ad_shopcat_img");
                    Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;
                    logoImage.sprite = sp;
                }
                break;
            case AdType.getDiamond:
                {
                    string imgPath = string.Format("images/online/{0}", "ad_diamond_img");
                    Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;
                    logoImage.sprite = sp;
                }
                break;
            // Returning here instead of breaking skips the activation below.
            default:
                return;
        }
        // Activation follows the sprite swap, so the overlay appears with the logo for this type.
        if(!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
    }
}
