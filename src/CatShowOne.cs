using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry's view in the cat collection; id is the cat id.
/// </summary>
public class CatShowOne : MonoBehaviour
{
    public Image catHead;
    public Image back;
    public Image catLock;
    public Text catName;
    public int id = 0;
}
