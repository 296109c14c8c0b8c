// The host's part: the scene objects the game's scripts expect, with the names they look up.
// Positions: the camera shows 15 x 30 world units on a 1500 x 3000 screen; the UI canvas has one
// unit a pixel, centred. The tutorial's overlay holes fall on the objects each step points at.
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using DragonBones;

/// <summary>
/// Builds the objects the game's scripts look up, under the names they expect. The camera and board
/// come first, then a canvas holding the main UI and the tutorial overlay, then the sound,
/// analytics and prefab holders, with gameRoot added last once everything else exists. Make creates
/// and positions every object. StandIn.Fill is called on components after their hand-set references
/// are in place, and panels, templates and effects are hidden only once their children are built.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        // orthographicSize is half the view height, so 15 shows 30 units. A z of -10 puts the
        // camera in front of the board at z 0.
        Make("Main Camera", null, 0, 0, -10).AddComponent<Camera>().orthographicSize = 15;
        BuildBoard();
        Transform canvas = Make("Canvas", null, 0, 0).transform;
        // For example, catHome at canvas y -675 lands at world y -6.75, the same place as the
        // cathomeRoot collider on the board.
        canvas.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        BuildUI(canvas);
        BuildGuide(canvas);

        var sound = Make("CSoundManager", null, 0, 0).AddComponent<CSoundManager>();
        // Set writes private instance fields by reflection. The names must match CSoundManager's
        // fields, or GetField returns null and SetValue throws.
        Set(sound, "mainMixer", new AudioMixer("mainVol"));
        Set(sound, "musicMixer", new AudioMixer("musicMasterVol"));
        Set(sound, "soundMixer", new AudioMixer("soundMasterVol"));
        StandIn.Fill(sound);
        Make("TalkingData", null, 0, 0).AddComponent<Velriria.TalkingData>().talkingDataAppID = "example";
        Make("PrefabList", null, 0, 0).AddComponent<PrefabList>().catLvup = (GameObject)Resources.Load("Perfab/cat_lvup", typeof(GameObject));
        Make("EffectList", null, 0, 0).AddComponent<EffectList>().yinghua = (GameObject)Resources.Load("Perfab/yinghua", typeof(GameObject));
        // gameRoot is created last, after every object built above already exists.
        StandIn.Fill(Make("gameRoot", null, 0, 0).AddComponent<gameRoot>());
    }

    static void BuildBoard()
    {
        GameObject background = Make("background", null, 0, 0);
        // The single cat place sits at world (-2.8, 1.2), the origin of the cats group.
        GameObject cat = Make("cat", Make("cats", background, -2.8f, 1.2f), 0, 0);
        var place = cat.AddComponent<catObject>();
        // All three renderers sit 0.55 above the place, the same offset as the touch collider, so
        // a tap on the sprite hits the collider.
        place.catAlphaRender = Make("catAlpha", cat, 0, 0.55f).AddComponent<SpriteRenderer>();
        place.catAlpha = place.catAlphaRender.transform;
        place.catMoveRender = Make("catMove", cat, 0, 0.55f).AddComponent<SpriteRenderer>();
        place.catMove = place.catMoveRender.transform;
        place.catSphereRender = Make("catSphere", cat, 0, 0.55f).AddComponent<SpriteRenderer>();
        place.catSphere = place.catSphereRender.transform;
        StandIn.Fill(place);
        Collider("touch", cat, 0, 0.55f, 1.4f);
        Collider("cathomeRoot", background, 0, -6.75f, 1.6f);
        Collider("shop", background, 3.6f, -6.6f, 1.4f);
        Collider("box", background, 3.15f, 3.3f, 1.2f);
        Collider("catShow", background, -5.5f, 8f, 1.4f);
        // The collider sits at recycle_root's origin; Drag finds it by the path
        // recycle_root/recycle.
        Collider("recycle", Make("recycle_root", background, -4.5f, -6.6f), 0, 0, 1.4f);
    }

    static void BuildUI(Transform canvas)
    {
        GameObject root = Make("UIMain", canvas.gameObject, 0, 0);
        var ui = root.AddComponent<UIMain>();
        ui.catHome = Make("catHome", root, 0, -675);
        ui.btnSpeed = Button("btnSpeed", root, -686, 1168);
        ui.btnSpeed.gameObject.AddComponent<CalphaClick>();
        ui.btnHowPlay = Button("btnHowPlay", root, -500, 1168);
        ui.lvupUI = Make("lvupUI", root, 0, -495);
        // 100 canvas units make a 1 x 1 world-unit collider under the 0.01 canvas scale.
        Collider("lvupRoot", ui.lvupUI, 0, 0, 100);
        ui.lvupLv = Make("lvupLv", ui.lvupUI, 0, 100).AddComponent<Text>();
        ui.lvupName = Make("lvupName", ui.lvupUI, 0, 60).AddComponent<Text>();
        // Canvas (315, 330) is world (3.15, 3.3), the same spot as the board's box collider.
        ui.boxBone = Make("boxBone", root, 315, 330).AddComponent<UnityArmatureComponent>();
        Make("display", ui.boxBone.gameObject, 0, 0).AddComponent<UnityUGUIDisplay>();
        var decoration = Make("homeBone", root, 0, -600).AddComponent<UnityArmatureComponent>();
        var loop = decoration.gameObject.AddComponent<DragonBonePlay>();
        loop.com = decoration;
        loop.play = true;

        ui.shopUI = Make("shopUI", root, 0, 0).AddComponent<UIShop>();
        BuildShop(ui.shopUI);
        ui.addspeedUI = Make("addspeedUI", root, 0, 0).AddComponent<UIAddSpeed>();
        ui.addspeedUI.adButton = Button("adButton", ui.addspeedUI.gameObject, 156, -480);
        ui.addspeedUI.closeButton = Button("closeButton", ui.addspeedUI.gameObject, 345, 510);
        ui.addspeedUI.diamondButton = Button("diamondButton", ui.addspeedUI.gameObject, -200, -480);
        // Fill returns the component, so its img_di can be sized in the same statement.
        StandIn.Fill(ui.addspeedUI).img_di.rectTransform.sizeDelta = new Vector2(400, 0);
        ui.onlineget4UI = Make("onlineget4UI", root, 0, 0).AddComponent<UIOnlineGet4>();
        ui.onlineget4UI.cat = new Image[4];
        ui.onlineget4UI.catlv = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // Four slots 120 apart: x = -180, -60, 60, 180, centred on the panel.
            ui.onlineget4UI.cat[i] = Make("cat" + i, ui.onlineget4UI.gameObject, i * 120 - 180, 0).AddComponent<Image>();
            ui.onlineget4UI.catlv[i] = Make("catlv" + i, ui.onlineget4UI.gameObject, i * 120 - 180, -60).AddComponent<Text>();
        }
        ui.onlineget4UI.getButton = Button("getButton", ui.onlineget4UI.gameObject, 0, -420);
        ui.onlineget5UI = Make("onlineget5UI", root, 0, 0).AddComponent<UIOnlineGet5>();
        ui.onlineget5UI.getButton = Button("getButton", ui.onlineget5UI.gameObject, 0, -420);
        ui.onlinediamondUI = Make("onlinediamondUI", root, 0, 0).AddComponent<UIOnlineGetDiamond>();
        ui.onlinediamondUI.getButton = Button("getButton", ui.onlinediamondUI.gameObject, 0, -420);
        ui.onlinelvupUI = Make("onlinelvupUI", root, 0, 0).AddComponent<UIOnlineLvup>();
        ui.onlinelvupUI.getButton = Button("getButton", ui.onlinelvupUI.gameObject, 0, -420);
        ui.catshowUI = Make("catshowUI", root, 0, 0).AddComponent<UICatShow>();
        // showList is the parent whose children Host's LayOut places in rows of five.
        ui.catshowUI.defaultCat = Make("defaultCat", Make("showList", ui.catshowUI.gameObject, 0, 0, -100), 0, 0);
        StandIn.Fill(ui.catshowUI.defaultCat.AddComponent<CatShowOne>());
        // 100 x 100 canvas units is 1 x 1 in world space, so the entry can be hit like the board's
        // colliders.
        ui.catshowUI.defaultCat.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        foreach (Component panel in new Component[] { ui.shopUI, ui.onlineget4UI, ui.onlineget5UI, ui.onlinediamondUI, ui.onlinelvupUI, ui.catshowUI, ui })
            StandIn.Fill(panel);
        // Runs after the Fill calls above, because the effect fields read here are not assigned in
        // this method.
        foreach (GameObject effect in new[] { ui.GetMoneyEff, ui.RecycleEff, ui.shopUI.eff.gameObject, ui.addspeedUI.eff.gameObject,
            ui.onlineget4UI.eff.gameObject, ui.onlineget5UI.eff.gameObject, ui.onlinediamondUI.eff.gameObject })
        {
            // Each effect gets an Animator carrying an AnimatorFinish behaviour and starts hidden.
            effect.AddComponent<Animator>().behaviours.Add(ScriptableObject.CreateInstance<AnimatorFinish>());
            effect.SetActive(false);
        }
        // Hidden only after building, so every child above was added first. All panels start
        // closed, which Show's "open:" list reflects.
        foreach (GameObject hidden in new[] { ui.lvupUI, ui.shopUI.gameObject, ui.offgetUI.gameObject, ui.onlineget4UI.gameObject,
            ui.onlineget5UI.gameObject, ui.onlinelvupUI.gameObject, ui.onlinediamondUI.gameObject, ui.addspeedUI.gameObject,
            ui.howtoplayUI.gameObject, ui.catshowUI.gameObject, ui.catshowUI.defaultCat, ui.flyMoneyDefault, ui.adBlack,
            ui.online5Icon, ui.speed2Icon, ui.recycleTip.gameObject, ui.shopAdImg })
            hidden.SetActive(false);
        // GetComponent finds the added flyMoney even though its object was just deactivated.
        ui.flyMoneyDefault.AddComponent<flyMoney>();
        StandIn.Fill(ui.flyMoneyDefault.GetComponent<flyMoney>());
    }

    static void BuildShop(UIShop shop)
    {
        GameObject panel = shop.gameObject;
        shop.shopCloseButton = Button("shopCloseButton", panel, 402, 780);
        shop.scrollCat = Make("scrollCat", panel, 0, 0).transform;
        shop.scrollTool = Make("scrollTool", panel, 0, 0).transform;
        var group = panel.AddComponent<ToggleGroup>();
        // Both toggles share one group. Turning toggleTool off leaves the cat list selected,
        // matching scrollTool being hidden below.
        shop.toggleCat = Toggle("toggleCat", panel, -201, 642, shop.scrollCat, group);
        shop.toggleTool = Toggle("toggleTool", panel, 201, 642, shop.scrollTool, group);
        shop.toggleTool.isOn = false;
        shop.catDefault = Make("catDefault", shop.scrollCat.gameObject, 0, 0);
        shop.catDefault.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 0);
        StandIn.Fill(shop.catDefault.AddComponent<CatShopOne>());
        shop.toolDefault = Make("toolDefault", shop.scrollTool.gameObject, 0, 0);
        var tool = shop.toolDefault.AddComponent<ToolShopOne>();
        tool.btn_buy = Button("btn_buy", shop.toolDefault, -204, 432);
        StandIn.Fill(tool);
        // The templates are hidden only after Fill has run on them.
        shop.catDefault.SetActive(false);
        shop.toolDefault.SetActive(false);
        shop.scrollTool.gameObject.SetActive(false);
    }

    static void BuildGuide(Transform canvas)
    {
        GameObject root = Make("CGuideClip", canvas.gameObject, 0, 0);
        var guide = root.AddComponent<CGuideClip>();
        guide.centerUI = Make("centerUI", root, 0, 0).transform;
        // (-750, 1500) is the top-left corner of the 1500 x 3000 canvas.
        guide.topUILeft = Make("topUILeft", root, -750, 1500).transform;
        guide.back = Make("back", guide.centerUI.gameObject, 0, 0).AddComponent<CGuideImage>();
        guide.back.rectTransform.sizeDelta = new Vector2(3000, 3000);
        // With this threshold, taps land only where the overlay's alpha is at least 0.5, so taps
        // pass through its transparent holes.
        guide.back.alphaHitTestMinimumThreshold = 0.5f;
        guide.front = Make("front", guide.centerUI.gameObject, 0, 0).AddComponent<Image>();
        guide.front.rectTransform.sizeDelta = new Vector2(3000, 3000);
        // The assignment inside the parentheses sets handObj first; the Animator is then added to
        // that object.
        guide.handAnimator = (guide.handObj = Make("handObj", root, 0, 0)).AddComponent<Animator>();
        StandIn.Fill(guide);
        foreach (GameObject hidden in new[] { guide.back.gameObject, guide.front.gameObject, guide.readmeObj, guide.handObj })
            hidden.SetActive(false);
    }

    static GameObject Make(string name, GameObject parent, float x, float y, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static void Collider(string name, GameObject parent, float x, float y, float size) =>
        Make(name, parent, x, y).AddComponent<BoxCollider2D>().size = new Vector2(size, size);

    static Button Button(string name, GameObject parent, float x, float y)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<Image>();
        // The Image is added first, so the button has a graphic.
        return go.AddComponent<Button>();
    }

    static Toggle Toggle(string name, GameObject parent, float x, float y, Transform panel, ToggleGroup group)
    {
        var toggle = Make(name, parent, x, y).AddComponent<Toggle>();
        toggle.group = group;
        toggle.gameObject.AddComponent<ToggleChange>().toggleTransform = panel;
        return toggle;
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
