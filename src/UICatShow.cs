/*
 * Shows a catalogue of cats built from gameRoot.inst.catXMLDict, with a detail panel for the
 * selected one. initCatShowUI is the entry point: it builds the list once by cloning defaultCat
 * per entry and naming each clone catshow_<id>. It then updates names, icons and locks from
 * catLevelParma, fills the detail panel and tints the selected entry. Update picks entries with a
 * 2D raycast from the mouse on button release and parses the id back out of the hit object's name,
 * so the clone naming and the parse must agree. defaultSelectId keeps the current selection
 * between openings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICatShow : MonoBehaviour
{

    public Button closeButton;
    public Text titleText;
    public Image imgCat;
    public Text txtname;
    public Text txtrace;
    public Text txttrait;
    public Text txtbri;
    public Text txtheight;
    public Text txtweight;
    public Text txtdesc;

    public GameObject defaultCat;

    NetLiving hero;
    /// <summary>
    /// Currently selected cat id; it starts at 1, so catXMLDict and showDict must both contain key
    /// 1 when initCatShowUI runs.
    /// </summary>
    int defaultSelectId = 1;
    Dictionary<int, CatShowOne> showDict = new Dictionary<int, CatShowOne>();
    /// <summary>
    /// Set by initList so clones are created only on the first open and reused afterwards.
    /// </summary>
    bool inited = false;
    Color selectColor;
    /// <summary>
    /// Cached in initList and used by Update to convert the mouse position to world space.
    /// </summary>
    Camera maincamera;
    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(closeButton.gameObject).onClick = onClose;
        titleText.text = Language.GetLang(1701);
    }

    public void initCatShowUI(NetLiving _hero)
    {
        hero = _hero;
        ColorUtility.TryParseHtmlString("#FFA75A", out selectColor);
        initList();
        refresh();
        // Re-applies the tint to the remembered selection, since refresh never touches back
        // colors.
        reClickOne();
        CatShowOne csOne = showDict[defaultSelectId];
        csOne.back.color = selectColor;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiopen");
    }
    public void initList()
    {
        if (inited)
        {
            return;
        }
        inited = true;
        maincamera = Camera.main;
        // Keys are copied into a list so entries can be addressed by position; refresh walks the
        // same order.
        List<int> keyList = new List<int>(gameRoot.inst.catXMLDict.Keys);
        for (var i = 0; i < keyList.Count; i++)
        {
            int id = keyList[i];
            catXML xml = gameRoot.inst.catXMLDict[id];
            GameObject csgo = Instantiate(defaultCat);
            csgo.name = string.Format("catshow_{0}", id);
            // Passing false keeps the clone's local layout as the template's, under the template's
            // parent.
            csgo.transform.SetParent(defaultCat.transform.parent, false);
            CatShowOne csOne = csgo.GetComponent<CatShowOne>();
            showDict.Add(id, csOne);
            string imgPath = string.Format("images/cats/Icon_{0}", xml.id);
            Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;
            csOne.id = id;
            csOne.catHead.sprite = sp;
            csOne.catName.text = string.Format("LV.{0} {1}", xml.id, "???");
            csOne.back.color = Color.white;
            // Every entry starts with a hidden head and a "???" name; refresh reveals the owned
            // ones.
            csOne.catHead.enabled = false;
            csgo.SetActive(true);

        }
    }
    private void refresh()
    {
        List<int> keyList = new List<int>(gameRoot.inst.catXMLDict.Keys);
        // Only the first maxLv keys by position are updated; e.g. maxLv 3 touches positions 0, 1
        // and 2 and leaves later clones in their initial state.
        for (int i = 0; i < hero.userData.maxLv; i++)
        {
            int id = keyList[i];
            catXML xml = gameRoot.inst.catXMLDict[id];
            CatShowOne csOne = showDict[id];
            // Ownership is decided by whether the id is a key in catLevelParma, whatever its
            // value.
            bool ihave = hero.userCom.catLevelParma.ContainsKey(id);
            if (ihave)
            {
                csOne.catName.text = string.Format("LV.{0} {1}", xml.id, xml.name);
                csOne.catHead.enabled = true;
                csOne.catLock.enabled = false;
            }
            else
            {
                csOne.catName.text = string.Format("LV.{0} {1}", xml.id, "???");
                csOne.catHead.enabled = false;
                csOne.catLock.enabled = true;
            }
        }
    }
    void onClose(GameObject obj)
    {
        gameRoot.inst.HeroPlayer.playerSound.playSound("uiclose");
        gameObject.SetActive(false);
    }

    void reClickOne()
    {
        // Each label is a localized caption and the xml field joined by a colon, e.g. caption X
        // and value Y give "X:Y".
        catXML xml = gameRoot.inst.catXMLDict[defaultSelectId];
        string imgPath = string.Format("images/cats/Icon_{0}", defaultSelectId);
        Sprite sp = Resources.Load(imgPath, typeof(Sprite)) as Sprite;
        imgCat.sprite = sp;
        txtname.text = string.Format("{0}:{1}",Language.GetLang(1702), xml.name);
        txtrace.text = string.Format("{0}:{1}", Language.GetLang(1703), xml.race);
        txttrait.text = string.Format("{0}:{1}", Language.GetLang(1704), xml.trait);
        txtbri.text = string.Format("{0}:{1}", Language.GetLang(1705), xml.bri);
        txtheight.text = string.Format("{0}:{1}", Language.GetLang(1706), xml.height);
        txtweight.text = string.Format("{0}:{1}", Language.GetLang(1707), xml.weight);
        txtdesc.text = xml.desc;
    }
    void backColor(int id)
    {
        // Ids without a clone are ignored, so resetting an unknown selection is harmless.
        if (!showDict.ContainsKey(id))
        {
            return;
        }
        CatShowOne csOne = showDict[id];
        csOne.back.color = Color.white;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // A zero-length ray cast at the pointer's world position hits only colliders under the
            // pointer, so clones need 2D colliders to be selectable.
            Vector2 pos = maincamera.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit2d = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity);
            if (hit2d.collider != null)
            {
                string goName = hit2d.collider.transform.name;
                if (goName.Contains("catshow_"))
                {
                    // Stripping the prefix recovers the id, e.g. catshow_12 gives 12.
                    string ivstr = goName.Replace("catshow_", string.Empty);
                    if (ivstr.Length > 0)
                    {
                        int id = int.Parse(ivstr);
                        // Entries with an id above the hero's maxLv can't be selected.
                        if (hero.userData.maxLv < id)
                        {
                            return;
                        }
                        // The old entry is reset before the new one is tinted; if the same entry
                        // is clicked again, it stays tinted.
                        backColor(defaultSelectId);
                        CatShowOne csOne = showDict[id];
                        csOne.back.color = selectColor;
                        defaultSelectId = csOne.id;
                        reClickOne();
                    }
                }
            }
        }
    }
}
