/*
 * Builds and refreshes a shop panel with two tabs, a cat list and a tool upgrade list. initShopUI
 * stores the player object and must run first; the first showShopUI then calls loadShop, which
 * clones one row per cat and one per tool level and indexes them in shopDict and toolDict.
 * refreshCats and refreshTools restyle those rows from the player's data. Click handlers forward
 * purchases to the player object, and refreshCatOne, buyToolRefresh and adCat later update single
 * rows. A pending rewarded-ad purchase is tracked by the show flag and settled by rewardFinish or
 * rewardFailed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShop : MonoBehaviour {
    public Button shopCloseButton;
    public Text titleText;
    public Text titleCat;
    public Text titleTool;
    public GameObject catDefault;
    public GameObject toolDefault;
    public Transform scrollCat;
    public Transform scrollTool;
    public Toggle toggleCat;
    public Toggle toggleTool;
    public UIOnlineEffect eff;
    /// <summary>
    /// Cat rows keyed by cat id, filled once by loadShop.
    /// </summary>
    private Dictionary<int, CatShopOne> shopDict = new Dictionary<int, CatShopOne>();
    /// <summary>
    /// Tool rows keyed by toolId * 10000 + level index, so the fourth row of tool 2 is 20003.
    /// refreshTools decides what each row displays by its position in toolKeys, not by this key.
    /// </summary>
    private Dictionary<int, ToolShopOne> toolDict = new Dictionary<int, ToolShopOne>();
    /// <summary>
    /// Tint for the cat row currently offered free through an ad; parsed in initShopUI.
    /// </summary>
    private Color adColor;
    /// <summary>
    /// 1 is the cat tab and 2 the tool tab; onClose puts it back to 1.
    /// </summary>
    private int tabIdx = 1;
    /// <summary>
    /// toolDict keys copied in insertion order, fixed once loadShop has run. refreshTools and
    /// buyToolRefresh read them by position.
    /// </summary>
    private List<int> toolKeys;
    /// <summary>
    /// Set at the end of loadShop so rows are created only once; a second run would make
    /// Dictionary.Add throw on the existing keys.
    /// </summary>
    private bool inited;
    private NetLiving hero;
    /// <summary>
    /// Set while a purchase of the ad cat is pending. rewardFinish does nothing unless it is set,
    /// and clears it.
    /// </summary>
    private bool show;
    private void Start() {
    }
    /// <summary>
    /// Must run before showShopUI, since the refresh, buy and close paths all read hero. Only the
    /// close button is wired here; buy buttons are wired per row in loadShop.
    /// </summary>
    public void initShopUI(NetLiving _hero) {
        hero = _hero;
        ColorUtility.TryParseHtmlString("#00FFEE", out adColor);
        EventTriggerListener.Get(shopCloseButton.gameObject).onClick = onClose;
        titleText.text = Language.GetLang(1201);
        titleCat.text = Language.GetLang(1202);
        titleTool.text = Language.GetLang(1203);
    }
    /// <summary>
    /// The tab is told apart by whether the transform's name contains "Cat". Nothing happens when
    /// the passed transform is inactive, so only the tab being shown triggers a refresh.
    /// </summary>
    public void changeToggle(Transform tfm) {
        if (tfm.name.Contains("Cat")) {
            if (tfm.gameObject.activeSelf) {
                tabIdx = 1;
                refreshCats();
            }
        } else if (tfm.gameObject.activeSelf) {
            tabIdx = 2;
            CGuideClip.inst.checkFinish(9);
            refreshTools();
        }
    }
    /// <summary>
    /// Acts as an open/close switch: calling it while the shop is open closes it. Rows are created
    /// on the first call before any refresh, since the refresh methods index shopDict and toolKeys.
    /// </summary>
    public void showShopUI() {
        if (!inited) {
            loadShop();
        }
        if (gameObject.activeSelf) {
            onClose(null);
            return;
        }
        hero.playerSound.playSound("uiopen");
        CGuideClip.inst.checkFinish(2);
        // onClose always resets tabIdx to 1, so after a normal close the panel reopens on the cat
        // tab.
        if (tabIdx == 1) {
            refreshCats();
        } else {
            refreshTools();
        }
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Restyles the first hero.userData.maxLv cats in catXMLDict key order; maxLv must not exceed
    /// the number of cats, or keys[i] throws. Rows past maxLv keep the unknown look from loadShop
    /// or their last refresh. A cat present in catLevelParma is shown with its name and icon and
    /// styled by its buyStat; any other cat stays an unknown, locked row.
    /// </summary>
    private void refreshCats() {
        List<int> keys = new List<int>(gameRoot.inst.catXMLDict.Keys);
        for (int i = 0; i < hero.userData.maxLv; i++) {
            int keyOne = keys[i];
            catXML oneXML = gameRoot.inst.catXMLDict[keyOne];
            CatShopOne shopOne = this.shopDict[keyOne];
            bool exs = hero.userCom.catLevelParma.ContainsKey(keyOne);
            if (exs) {
                BE be = hero.userCom.catLevelParma[keyOne];
                shopOne.nm.text = string.Format("LV.{0} {1}", oneXML.id, oneXML.name);
                shopOne.img.enabled = true;
                shopOne.img_coop.enabled = false;
                shopOne.img_ad.enabled = false;
                // buyStat 1 shows a money price computed from be, 2 shows be.diamond, and any
                // other value locks the row and disables its button.
                if (be.buyStat == 1) {
                    // The ad cat shows "Free" and is tinted with adColor instead of showing a
                    // price.
                    if (hero.userCom.adCatId == shopOne.idx) {
                        shopOne.btn_image.color = adColor;
                        shopOne.img_ad.enabled = true;
                        shopOne.img_buy.enabled = false;
                        shopOne.img_buydiamond.enabled = false;
                        shopOne.price.text = "Free";
                    }
                    else {
                        shopOne.btn_image.color = Color.white;
                        shopOne.img_ad.enabled = false;
                        shopOne.img_buy.enabled = true;
                        shopOne.img_buydiamond.enabled = false;
                        float a;
                        int e;
                        // The price is be.b multiplied by hero.userCom.tool2 with exponent be.e,
                        // passed through Fun.checkE into a and e, then formatted by
                        // Fun.moneyToABC. refreshButton and refreshCatOne repeat the same
                        // computation.
                        Fun.checkE((be.b * hero.userCom.tool2), be.e, out a, out e);
                        shopOne.price.text = Fun.moneyToABC(a, e);
                    }
                    shopOne.img_lock.enabled = false;
                    shopOne.btn_buy.enabled = true;
                }
                else if (be.buyStat == 2) {
                    shopOne.img_buy.enabled = false;
                    shopOne.img_buydiamond.enabled = true;
                    shopOne.img_lock.enabled = false;
                    shopOne.price.text = be.diamond.ToString();
                    shopOne.btn_buy.enabled = true;
                }
                else {
                    shopOne.img_buy.enabled = false;
                    shopOne.img_buydiamond.enabled = false;
                    shopOne.img_lock.enabled = true;
                    shopOne.price.text = string.Empty;
                    shopOne.btn_buy.enabled = false;
                }
            }
            else {
                shopOne.img_coop.enabled = true;
                shopOne.img_lock.enabled = true;
                shopOne.img_ad.enabled = false;
                // Unknown cats show only their level and "???", with the icon hidden and the buy
                // button disabled.
                shopOne.nm.text = string.Format("LV.{0} {1}", oneXML.id, "???");
                shopOne.img_buy.enabled = false;
                shopOne.img_buydiamond.enabled = false;
                shopOne.img.enabled = false;
                shopOne.price.text = string.Empty;
                shopOne.btn_buy.enabled = false;
            }
        }
    }
    /// <summary>
    /// Clones catDefault and toolDefault as row templates under their own parents. Each clone is
    /// registered in its dictionary and its buy button is hooked to a handler.
    /// </summary>
    private void loadShop() {
        CatShopOne template = this.catDefault.GetComponent<CatShopOne>();
        // Width of the bar that holds the template's m image; every row's m and t images are sized
        // as fractions of it.
        RectTransform barRect = template.m.transform.parent.GetComponent<RectTransform>();
        float fullWidth = barRect.sizeDelta.x;
        List<int> catKeys = new List<int>(gameRoot.inst.catXMLDict.Keys);
        for (int i = 0; i < catKeys.Count; i++) {
            int catId = catKeys[i];
            catXML oneXML = gameRoot.inst.catXMLDict[catId];
            GameObject catObj = Instantiate(this.catDefault);
            catObj.name = string.Format("cat_{0}", catId);
            catObj.transform.SetParent(this.catDefault.transform.parent, false);
            CatShopOne shopOne = catObj.GetComponent<CatShopOne>();
            shopOne.idx = catId;
            this.shopDict.Add(catId, shopOne);
            EventTriggerListener.Get(shopOne.btn_buy.gameObject).onClick = onBuy;
            // The path uses the XML id, so id 3 loads images/cats/Icon_3 from Resources; a missing
            // sprite leaves img.sprite null.
            string path = string.Format("images/cats/Icon_{0}", oneXML.id);
            Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
            shopOne.img.sprite = sprite;
            shopOne.nm.text = string.Format("LV.{0} {1}", oneXML.id, "???");
            shopOne.btn_image.color = Color.white;
            shopOne.img_coop.enabled = true;
            shopOne.img_ad.enabled = false;
            shopOne.img_buy.enabled = false;
            shopOne.img_buydiamond.enabled = false;
            shopOne.img.enabled = false;
            shopOne.price.text = string.Empty;
            shopOne.btn_buy.enabled = false;
            Vector2 sizeDelta = shopOne.m.rectTransform.sizeDelta;
            // showm and showt are fractions of fullWidth: with fullWidth 300 and showm 0.4, the m
            // bar is 120 wide.
            sizeDelta.x = fullWidth * oneXML.showm;
            shopOne.m.rectTransform.sizeDelta = sizeDelta;
            sizeDelta = shopOne.t.rectTransform.sizeDelta;
            sizeDelta.x = fullWidth * oneXML.showt;
            shopOne.t.rectTransform.sizeDelta = sizeDelta;
            catObj.SetActive(true);
        }
        List<int> toolIds = new List<int>(gameRoot.inst.toolXMLDict.Keys);
        for (int j = 0; j < toolIds.Count; j++) {
            int toolId = toolIds[j];
            toolXML oneTool = gameRoot.inst.toolXMLDict[toolId];
            // One row per level, so a tool with maxLv 5 gets five rows keyed toolId*10000 + 0
            // through 4.
            for (int k = 0; k < oneTool.maxLv; k++) {
                GameObject toolObj = Instantiate(this.toolDefault);
                int toolKey = toolId * 10000 + k;
                toolObj.name = string.Format("tool_{0}", toolKey);
                toolObj.transform.SetParent(this.toolDefault.transform.parent, false);
                ToolShopOne toolOne = toolObj.GetComponent<ToolShopOne>();
                // Provisional; refreshTools overwrites idx and lv according to row position.
                toolOne.idx = toolId;
                toolOne.text_get.text = Language.GetLang(1204);
                this.toolDict.Add(toolKey, toolOne);
                EventTriggerListener.Get(toolOne.btn_buy.gameObject).onClick = onToolBuy;
                toolObj.SetActive(true);
            }
        }
        toolKeys = new List<int>(this.toolDict.Keys);
        inited = true;
    }
    /// <summary>
    /// Lays the tool rows out by position: even positions show tool 1, odd positions show tool 2,
    /// and r = i / 2 is the row within that column. With owned level n, row 0 offers the next level
    /// for purchase, rows 1 to n show owned levels counting down, and later rows show locked levels
    /// counting up. With n = 1 and maxLv 5: row 0 offers LV.2, row 1 shows LV.1 owned, and rows 2
    /// to 4 show LV.3 to LV.5 locked. Needs toolXMLDict entries 1 and 2, and needs loadShop to have
    /// run.
    /// </summary>
    private void refreshTools() {
        int toolTypes = 2;
        int tools1 = hero.userData.tools1;
        int tools2 = hero.userData.tools2;
        for (int i = 0; i < toolKeys.Count; i++) {
            int idx = toolKeys[i];
            ToolShopOne toolShopOne = toolDict[idx];
            // For example, i = 5 gives column 1 (tool 2) and row 2.
            int column = i % toolTypes;
            int ownedLv;
            toolXML oneTool;
            if (column == 0) {
                oneTool = gameRoot.inst.toolXMLDict[1];
                ownedLv = tools1;
            }
            else {
                oneTool = gameRoot.inst.toolXMLDict[2];
                ownedLv = tools2;
            }
            toolShopOne.idx = oneTool.id;
            // Negative once the row is past the owned levels.
            int lv = ownedLv - i / toolTypes;
            if (lv >= 0) {
                // Reached only when the owned level is at least maxLv. Nothing is left to buy, so
                // the row shows the top level as owned, using lv - 1 for the sprite and the parm
                // index.
                if (lv >= oneTool.maxLv) {
                    toolShopOne.lv = lv - 1;
                    string path = string.Format("images/shop/{0}_{1}", toolShopOne.idx, toolShopOne.lv);
                    Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
                    toolShopOne.img1.sprite = sprite;
                    toolShopOne.nm.text = string.Format("LV.{0} {1}", lv, oneTool.name);
                    toolShopOne.desc.text = string.Format(oneTool.desc, oneTool.parm[lv - 1]);
                    if (!toolShopOne.text_get.gameObject.activeSelf) {
                        toolShopOne.text_get.gameObject.SetActive(true);
                    }
                    if (toolShopOne.btn_buy.gameObject.activeSelf) {
                        toolShopOne.btn_buy.gameObject.SetActive(false);
                        continue;
                    }
                    continue;
                }
                else if (lv == ownedLv) {
                    toolShopOne.lv = lv;
                    string path = string.Format("images/shop/{0}_{1}", toolShopOne.idx, toolShopOne.lv);
                    Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
                    toolShopOne.img1.sprite = sprite;
                    toolShopOne.nm.text = string.Format("LV.{0} {1}", lv + 1, oneTool.name);
                    toolShopOne.desc.text = string.Format(oneTool.desc, oneTool.parm[lv]);
                    toolShopOne.price.text = oneTool.listbe[lv];
                    if (toolShopOne.text_get.gameObject.activeSelf) {
                        toolShopOne.text_get.gameObject.SetActive(false);
                    }
                    if (!toolShopOne.btn_buy.gameObject.activeSelf) {
                        toolShopOne.btn_buy.gameObject.SetActive(true);
                    }
                    if (!toolShopOne.btn_buy.enabled) {
                        toolShopOne.btn_buy.enabled = true;
                    }
                    if (!toolShopOne.price.gameObject.activeSelf) {
                        toolShopOne.price.gameObject.SetActive(true);
                    }
                    if (toolShopOne.img_lock.gameObject.activeSelf) {
                        toolShopOne.img_lock.gameObject.SetActive(false);
                    }
                    if (!toolShopOne.img_buy.gameObject.activeSelf) {
                        toolShopOne.img_buy.gameObject.SetActive(true);
                        continue;
                    }
                    continue;
                }
                else {
                    toolShopOne.lv = lv;
                    string path = string.Format("images/shop/{0}_{1}", toolShopOne.idx, toolShopOne.lv);
                    Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
                    toolShopOne.img1.sprite = sprite;
                    toolShopOne.nm.text = string.Format("LV.{0} {1}", lv + 1, oneTool.name);
                    toolShopOne.desc.text = string.Format(oneTool.desc, oneTool.parm[lv]);
                    if (!toolShopOne.text_get.gameObject.activeSelf) {
                        toolShopOne.text_get.gameObject.SetActive(true);
                    }
                    if (toolShopOne.btn_buy.gameObject.activeSelf) {
                        toolShopOne.btn_buy.gameObject.SetActive(false);
                        continue;
                    }
                    continue;
                }
            }
            else {
                // Maps a negative lv to a level above the owned one. With owned level 1, lv -1
                // becomes 2 and lv -2 becomes 3, so locked rows run in ascending order.
                lv = ownedLv - lv;
                toolShopOne.lv = lv;
                string path = string.Format("images/shop/{0}_{1}", toolShopOne.idx, toolShopOne.lv);
                Sprite sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
                toolShopOne.img1.sprite = sprite;
                toolShopOne.nm.text = string.Format("LV.{0} {1}", lv + 1, oneTool.name);
                toolShopOne.desc.text = string.Format(oneTool.desc, oneTool.parm[lv]);
                if (toolShopOne.text_get.gameObject.activeSelf) {
                    toolShopOne.text_get.gameObject.SetActive(false);
                }
                if (!toolShopOne.btn_buy.gameObject.activeSelf) {
                    toolShopOne.btn_buy.gameObject.SetActive(true);
                }
                // Locked rows keep the button visible but disabled, with the lock shown and the
                // price hidden.
                if (toolShopOne.btn_buy.enabled) {
                    toolShopOne.btn_buy.enabled = false;
                }
                if (!toolShopOne.img_lock.gameObject.activeSelf) {
                    toolShopOne.img_lock.gameObject.SetActive(true);
                }
                if (toolShopOne.price.gameObject.activeSelf) {
                    toolShopOne.price.gameObject.SetActive(false);
                }
                if (toolShopOne.img_buy.gameObject.activeSelf) {
                    toolShopOne.img_buy.gameObject.SetActive(false);
                    continue;
                }
                continue;
            }
        }
    }
    /// <summary>
    /// Updates rows after a tool level is bought, without a full refreshTools. The bought row upone
    /// switches to owned, and the row of the same tool whose lv is one higher becomes buyable.
    /// Relies on the idx and lv set by an earlier refreshTools. Example: buying tool 2 at lv 1
    /// enables the tool 2 row with lv 2, priced at listbe[2]. If no such row exists, only upone
    /// changes.
    /// </summary>
    public void buyToolRefresh(ToolShopOne upone) {
        if (!upone.text_get.gameObject.activeSelf) {
            upone.text_get.gameObject.SetActive(true);
        }
        if (upone.btn_buy.gameObject.activeSelf) {
            upone.btn_buy.gameObject.SetActive(false);
        }
        int toolTypes = 2;
        for (int i = 0; i < toolKeys.Count; i++) {
            int key = toolKeys[i];
            ToolShopOne toolShopOne = this.toolDict[key];
            if (toolShopOne.idx == upone.idx) {
                if (toolShopOne.lv == upone.lv + 1) {
                    // The column is recomputed from position, matching how refreshTools assigned
                    // the tool.
                    int column = i % toolTypes;
                    toolXML oneTool;
                    if (column == 0) {
                        oneTool = gameRoot.inst.toolXMLDict[1];
                    }
                    else {
                        oneTool = gameRoot.inst.toolXMLDict[2];
                    }
                    toolShopOne.price.text = oneTool.listbe[toolShopOne.lv];
                    if (toolShopOne.text_get.gameObject.activeSelf) {
                        toolShopOne.text_get.gameObject.SetActive(false);
                    }
                    if (!toolShopOne.btn_buy.gameObject.activeSelf) {
                        toolShopOne.btn_buy.gameObject.SetActive(true);
                    }
                    if (!toolShopOne.btn_buy.enabled) {
                        toolShopOne.btn_buy.enabled = true;
                    }
                    if (!toolShopOne.price.gameObject.activeSelf) {
                        toolShopOne.price.gameObject.SetActive(true);
                    }
                    if (toolShopOne.img_lock.gameObject.activeSelf) {
                        toolShopOne.img_lock.gameObject.SetActive(false);
                    }
                    if (!toolShopOne.img_buy.gameObject.activeSelf) {
                        toolShopOne.img_buy.gameObject.SetActive(true);
                    }
                    // Only the first matching row is updated.
                    break;
                }
            }
        }
    }
    /// <summary>
    /// The clicked object is the buy button, and its parent carries the CatShopOne. The current ad
    /// cat goes through the rewarded-ad path; every other cat goes straight to hero.buyCat.
    /// </summary>
    private void onBuy(GameObject obj) {
        CatShopOne one = obj.transform.parent.GetComponent<CatShopOne>();
        CGuideClip.inst.checkFinish(3);
        if (hero.userCom.adCatId == one.idx) {
            // When hero.userData.newbie is not -1, or when running in the Windows editor, the ad
            // is skipped and the reward is granted at once. show must be set first, or
            // rewardFinish returns immediately.
            if (hero.userData.newbie != -1 || Application.platform == RuntimePlatform.WindowsEditor) {
                show = true;
                rewardFinish();
                return;
            }
            gameRoot.inst.HeroPlayer.ad.reward(AdType.get5x);
            // The purchase stays pending until rewardFinish consumes it or rewardFailed clears it.
            show = true;
        }
        else {
            hero.buyCat(one.idx);
        }
    }
    /// <summary>
    /// Withdraws the ad offer: clears adCatId, stamps lastADCatTime with Fun.Now, restores the
    /// row's normal price styling and hides the main-screen ad marker. The cat must be in
    /// catLevelParma.
    /// </summary>
    private void refreshButton(CatShopOne one) {
        hero.userCom.adCatId = 0;
        hero.userCom.lastADCatTime = Fun.Now;
        one.btn_image.color = Color.white;
        one.img_ad.enabled = false;
        BE be = hero.userCom.catLevelParma[one.idx];
        one.img_buy.enabled = true;
        one.img_buydiamond.enabled = false;
        float a;
        int e;
        Fun.checkE((be.b * hero.userCom.tool2), be.e, out a, out e);
        one.price.text = Fun.moneyToABC(a, e);
        UIMain.inst.shopAdImg.SetActive(false);
    }
    public void rewardFinish() {
        if (!show) {
            return;
        }
        show = false;
        // An adCatId below 1 means no cat is on offer; refreshButton sets it to 0.
        if (hero.userCom.adCatId < 1) {
            return;
        }
        // The row is read before refreshButton resets adCatId, and one.idx still holds the cat id
        // that addFreeCat needs.
        CatShopOne one = this.shopDict[hero.userCom.adCatId];
        refreshButton(one);
        hero.userCom.addFreeCat(one.idx);
        eff.showAdEff(AdType.get5x);
    }
    /// <summary>
    /// Withdraws the offer through refreshButton without granting the cat, so after a failed ad the
    /// cat is no longer free either.
    /// </summary>
    public void rewardFailed() {
        show = false;
        CatShopOne one = this.shopDict[hero.userCom.adCatId];
        refreshButton(one);
    }
    /// <summary>
    /// Applies the same buyStat styling that refreshCats gives known cats, but only while the shop
    /// is open; a closed shop picks up the change on its next showShopUI. Name, icon and the
    /// unknown-cat image are left as they are. The cat must be in catLevelParma.
    /// </summary>
    public void refreshCatOne(int idx) {
        if (!gameObject.activeSelf) {
            return;
        }
        CatShopOne catShopOne = this.shopDict[idx];
        BE be = hero.userCom.catLevelParma[idx];
        catShopOne.img_ad.enabled = false;
        if (be.buyStat == 1) {
            if (hero.userCom.adCatId == catShopOne.idx) {
                catShopOne.btn_image.color = adColor;
                catShopOne.img_ad.enabled = true;
                catShopOne.img_buy.enabled = false;
                catShopOne.img_buydiamond.enabled = false;
                catShopOne.price.text = "Free";
            }
            else {
                catShopOne.btn_image.color = Color.white;
                catShopOne.img_ad.enabled = false;
                catShopOne.img_buy.enabled = true;
                catShopOne.img_buydiamond.enabled = false;
                float a;
                int e;
                Fun.checkE((be.b * hero.userCom.tool2), be.e, out a, out e);
                catShopOne.price.text = Fun.moneyToABC(a, e);
            }
            catShopOne.img_lock.enabled = false;
            catShopOne.btn_buy.enabled = true;
        }
        else if (be.buyStat == 2) {
            catShopOne.img_buy.enabled = false;
            catShopOne.img_buydiamond.enabled = true;
            catShopOne.img_lock.enabled = false;
            catShopOne.price.text = be.diamond.ToString();
            catShopOne.btn_buy.enabled = true;
        }
        else {
            catShopOne.img_buy.enabled = false;
            catShopOne.img_buydiamond.enabled = false;
            catShopOne.img_lock.enabled = true;
            catShopOne.price.text = string.Empty;
            catShopOne.btn_buy.enabled = false;
        }
    }
    /// <summary>
    /// idx is the tool id that refreshTools assigned by position; the row itself is passed along
    /// with it.
    /// </summary>
    private void onToolBuy(GameObject obj) {
        ToolShopOne toolOne = obj.transform.parent.GetComponent<ToolShopOne>();
        hero.buyTool(toolOne.idx, toolOne);
    }
    /// <summary>
    /// Announces a new free ad cat. The main-screen marker is always shown; the row is restyled
    /// only if the shop is open. hero.userCom.adCatId must already hold a cat id present in
    /// shopDict.
    /// </summary>
    public void adCat() {
        UIMain.inst.shopAdImg.SetActive(true);
        if (gameObject.activeSelf) {
            CatShopOne catShopOne = this.shopDict[hero.userCom.adCatId];
            catShopOne.btn_image.color = this.adColor;
            catShopOne.img_ad.enabled = true;
            catShopOne.img_buy.enabled = false;
            catShopOne.img_buydiamond.enabled = false;
            catShopOne.price.text = "Free";
        }
    }
    /// <summary>
    /// Hides the panel through UIMain's shopUI reference and resets to the cat tab, with the cat
    /// toggle on and only the cat scroll view active. It also runs a guide check, calls
    /// hero.ad.AddInterstitialNum and plays the close sound. obj is unused, which is why showShopUI
    /// can pass null.
    /// </summary>
    private void onClose(GameObject obj) {
        UIMain.inst.shopUI.gameObject.SetActive(false);
        this.tabIdx = 1;
        this.toggleCat.isOn = true;
        this.toggleTool.isOn = false;
        if (!this.scrollCat.gameObject.activeSelf) {
            this.scrollCat.gameObject.SetActive(true);
        }
        if (this.scrollTool.gameObject.activeSelf) {
            this.scrollTool.gameObject.SetActive(false);
        }
        CGuideClip.inst.checkFinish(11);
        hero.ad.AddInterstitialNum();
        hero.playerSound.playSound("uiclose");
    }
}
