/*
 * Builds the menu scenes and the two menu prefabs in code. Register hands Host a builder for each
 * scene name and a factory for each asset name. Each builder makes a root object that carries the
 * scene's controller, then fills that controller's fields with child objects made by the short
 * helpers below. Buttons are wired by name: unless a method is given, a button calls the handler
 * on its target that has the button's own name, so renaming a button object also changes which
 * handler it calls. Labels given a key are re-texted by TextLanguageChanger; labels without one
 * start with the text given here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The menu scenes and the "changer" and "Dialog" prefabs, as the editor's scenes and prefabs hold them.</summary>
public static class MenuScenes
{
    /// <summary>
    /// Scene names are the keys Host registers under, and the garage builder is registered as
    /// "Grage", not as "Garage".
    /// </summary>
    public static void Register()
    {
        Host.RegisterScene("LanguageChoose", LanguageChooseScene);
        Host.RegisterScene("Cover", CoverScene);
        Host.RegisterScene("LevelSelect", LevelSelectScene);
        Host.RegisterScene("Grage", GarageScene);
        Host.RegisterScene("Mode", ModeScene);
        Host.RegisterScene("Loading", LoadingScene);
        Host.RegisterScene("Shop", ShopScene);
        // The "changer" asset is a lone ChangeScene object whose image is the "UI/black" texture
        // from Resources; the lambda builds a new one on each call.
        Host.RegisterAsset("changer", () => { var c = Build.Add<ChangeScene>("changer"); c.image = Resources.Load<Texture>("UI/black"); return c.gameObject; });
        Host.RegisterAsset("Dialog", DialogPrefab);
    }

    static Transform T(string name, Transform p = null, bool active = true) { return Build.Obj(name, p, active).transform; }
    static RectTransform R(string name, Transform p = null) { return Build.Add<RectTransform>(name, p); }
    static Image I(string name, Transform p) { return Build.Add<Image>(name, p); }
    static Sprite S(string path) { return Resources.Load<Sprite>(path); }

    /// <summary>An outlined label; with a key, TextLanguageChanger shows it in the chosen language.</summary>
    static Text L(string name, Transform p, string key = null, string text = "")
    {
        Text t = Build.Text(name, p, text);
        if (key != null) t.gameObject.AddComponent<TextLanguageChanger>().key = key;
        t.gameObject.AddComponent<NicerOutline>();
        return t;
    }

    /// <summary>
    /// Unlike Build.Button, B also adds the click sound and, given a key, a child "Label" in the
    /// chosen language. method defaults to the button's name, and arg is the single argument the
    /// persistent listener passes.
    /// </summary>
    static Button B(string name, Transform p, Component target, string key = null, object arg = null, string method = null)
    {
        Button b = Build.Button(name, p, target, method, arg);
        // Each ButtonSound gets a new, empty AudioClip named "click" rather than audio loaded from
        // Resources.
        b.gameObject.AddComponent<ButtonSound>().click = new AudioClip { name = "click" };
        if (key != null) L("Label", b.transform, key);
        return b;
    }

    /// <summary>
    /// Adds a UITween with the given tween name and hidden as startHidden, and returns the same
    /// component, so it can wrap a builder call inline, as in Tw(R(...), "Show").
    /// </summary>
    static T Tw<T>(T c, string name, bool hidden = false) where T : Component
    {
        UITween u = c.gameObject.AddComponent<UITween>();
        u.tweenName = name;
        u.startHidden = hidden;
        return c;
    }

    /// <summary>
    /// The coin bar is built the same way in every scene that has one: an Icon image and a keyless
    /// Coins label, which CoinBar holds as cointext.
    /// </summary>
    static void Coins(Transform p) { CoinBar c = Build.Add<CoinBar>("CoinBar", p); I("Icon", c.transform); c.cointext = L("Coins", c.transform); }

    /// <summary>
    /// A toggle whose value changes call target.method through a persistent listener. It also gets
    /// an "Off" image handed to ToggleEx, the click sound and a keyed label.
    /// </summary>
    static Toggle Switch(string name, Transform p, Component target, string method, string key)
    {
        Toggle t = Build.Add<Toggle>(name, p);
        t.onValueChanged.AddPersistentListener(target, method);
        t.gameObject.AddComponent<ToggleEx>().off = I("Off", t.transform);
        t.gameObject.AddComponent<ButtonSound>().click = new AudioClip { name = "click" };
        L("Label", t.transform, key);
        return t;
    }

    // LanguageChoose: the two language buttons.
    static void LanguageChooseScene()
    {
        // Both buttons call handlers named after them on LanguageChoose, En and Cn. B gets no key,
        // so each label is added here with fixed text that does not follow the chosen language.
        LanguageChoose l = Build.Add<LanguageChoose>("LanguageChoose");
        L("Label", B("En", l.transform, l).transform, null, "English");
        L("Label", B("Cn", l.transform, l).transform, null, "中文");
    }

    // Cover: the spinning 3D title, the Show panel (Play, Setting) and the Setting panel (music, sound, close).
    static void CoverScene()
    {
        // Cover's own camera is both c.lookTarget and, further down, the spotlight's position
        // target.
        Cover c = Build.Add<Cover>("Cover");
        Transform root = c.transform;
        c.lookTarget = T("Main Camera", root);
        c.lookTarget.gameObject.AddComponent<Camera>();
        c.lookTarget.localPosition = new Vector3(0, 1, -10);
        c.title = T("Title", root);
        c.titlemodel = T("TitleModel", c.title);
        // The spotlight is given the title model as its target and the camera as its position
        // target, with an offset of 3 units up.
        LookTarget light = Build.Add<LookTarget>("Spotlight", root);
        light.target = c.titlemodel;
        light.positionTarget = c.lookTarget;
        light.positionOffset = new Vector3(0, 3, 0);
        Transform show = Tw(R("Show", root), "Show");
        ImageLanguageChanger logo = I("Logo", show).gameObject.AddComponent<ImageLanguageChanger>();
        logo.enSprite = S("UI/logo_en");
        logo.cnSprite = S("UI/logo_cn");
        // Play is a ButtonColorToChild, not a plain Button, so the work B would do is repeated by
        // hand: an Image as target graphic, a persistent listener to Cover.Play and the click
        // sound.
        ButtonColorToChild play = Build.Add<ButtonColorToChild>("Play", show);
        play.targetGraphic = play.gameObject.AddComponent<Image>();
        play.onClick.AddPersistentListener(c, "Play");
        play.gameObject.AddComponent<ButtonSound>().click = new AudioClip { name = "click" };
        Build.Add<MeshRenderer>("PlayModel", play.transform);
        L("Label", play.transform, "t_Play");
        // Setting has no method given, so it calls Cover.Setting; CloseSetting below likewise
        // calls Cover.CloseSetting.
        B("Setting", show, c, "t_Setting");
        // The setting panel's tween starts hidden. The music and sound toggles call OnMusic and
        // OnSound on Cover.
        Transform set = Tw(R("SettingPanel", root), "Setting", true);
        c.music = Switch("music", set, c, "OnMusic", "t_Music");
        c.sound = Switch("sound", set, c, "OnSound", "t_Sound");
        B("CloseSetting", set, c, "t_Close");
    }

    // LevelSelect: the page of level cards (template card with its Join button), arrows, Back, Shop, coins.
    static void LevelSelectScene()
    {
        LevelSelect s = Build.Add<LevelSelect>("LevelSelect");
        Transform root = s.transform;
        // LevelPageFix on Pages is given the page, the page text and the loading label; its level
        // list starts empty.
        LevelPageFix f = R("Pages", root).gameObject.AddComponent<LevelPageFix>();
        f.page = R("Page", f.transform);
        f.levelList = new List<RectTransform>();
        f.pagetext = L("PageText", root);
        f.loadingTxt = L("Loading", root, "t_Loading").gameObject;
        // One LevelBar card is built under Page as a template and stored as levelBarCopy. Its
        // parts are split into an unlock part (score, medal, Join) and a lock part (lock view,
        // needed medal and its info).
        LevelBar b = R("LevelBar", f.page).gameObject.AddComponent<LevelBar>();
        Transform card = b.transform, un = T("UnlockPart", card), lk = T("LockPart", card);
        b.view = I("View", card);
        b.title = L("Title", card);
        b.target = L("Target", card);
        b.unlockPart = un.gameObject;
        b.lockPart = lk.gameObject;
        b.score = L("Score", un);
        b.medal = I("Medal", un);
        // Join is labelled with the play text and calls LevelBar.Join on this card.
        B("Join", un, b, "t_Play");
        b.lockView = I("LockView", lk);
        b.needMedal = I("NeedMedal", lk);
        b.needMadalinfo = L("NeedMedalInfo", lk);
        // The sprites medal0 to medal3 sit at indices 0 to 3 of medals.
        b.medals = new[] { S("UI/medal0"), S("UI/medal1"), S("UI/medal2"), S("UI/medal3") };
        f.levelBarCopy = b.gameObject;
        Tw(B("Left", root, f), "Left", true);       // hidden until DealUI shows the first page's arrows
        Tw(B("Right", root, f), "Right", true);
        // Back calls its handler on LevelPageFix, while Shop calls its handler on LevelSelect.
        B("Back", root, f, "t_Back");
        B("Shop", root, s, "t_Shop");
        Coins(root);
    }

    // Grage: Garage > UpdatePanel > part lists > tiles; car point, stat bars, medals, arrows, buy/start/shop, coins, FWindow.
    static void GarageScene()
    {
        Garage g = Build.Add<Garage>("Garage");
        Transform root = g.transform;
        g.carMakerPoint = T("CarMakerPoint", root);
        g.pageText = L("PageText", root);
        g.carName = L("CarName", root);
        g.levelName = L("LevelName", root);
        Transform medals = T("Medals", root);
        g.medal1st = L("Medal1st", medals);
        g.medal2st = L("Medal2st", medals);
        g.medal3st = L("Medal3st", medals);
        // Each stat bar is an AttributeBar built by Bar and labelled with its key.
        g.speed = Bar("Speed", root, "t_Speed");
        g.stable = Bar("Stable", root, "t_Stable");
        g.nos = Bar("Nos", root, "t_Nos");
        // Unlike LevelSelect's arrows, these arrow tweens do not start hidden.
        Tw(B("Left", root, g), "Left");
        Tw(B("Right", root, g), "Right");
        B("Back", root, g, "t_Back");
        g.start = B("StartGame", root, g, "t_Start").gameObject;
        // The buy button is wrapped in the "BuyButton" tween. Its Price label is a child of that
        // button and becomes carneedcoins.
        g.carneedcoins = L("Price", Tw(B("OnBuyCar", root, g, "t_Buy"), "BuyButton").transform);
        B("OnShop", root, g, "t_Shop");
        Coins(root);
        UpdatePanel u = R("UpdatePanel", root).gameObject.AddComponent<UpdatePanel>();
        g.updatePanel = u;
        u.bPage = R("BPage", u.transform);
        u.fPage = R("FPage", u.transform);
        u.sideBar = I("SideBar", u.transform).gameObject;
        // parts fixes the order of tabs, lists and keys: index 0 is Paint, 1 Engine, 2 Nos and 3
        // Tyre. The named fields below take lists[0] to lists[3] in that same order.
        string[] parts = { "Paint", "Engine", "Nos", "Tyre" };
        u.tags = new Image[4];
        u.panels = new GameObject[4];
        var lists = new CarPartItemsCtrl[4];
        for (int i = 0; i < 4; i++)
        {
            // Each tab is named Tab0 to Tab3 but calls UpdatePanel.SetPage with its index as
            // argument; for example, Tab2 calls SetPage(2) and is labelled t_Nos. The cast holds
            // because Build.Button sets an Image as the target graphic.
            u.tags[i] = (Image)B("Tab" + i, u.bPage, u, "t_" + parts[i], i, "SetPage").targetGraphic;
            CarPartItemsCtrl l = lists[i] = R(parts[i] + "List", u.transform).gameObject.AddComponent<CarPartItemsCtrl>();
            u.panels[i] = l.gameObject;
            l.page = R("Page", l.transform);
            l.itemList = new List<CarPartItem>();
            // The tile template lives under an inactive Templates object, so the template itself
            // is not shown.
            l.itemCopy = Tile(T("Templates", l.transform, false));
        }
        u.carpaint = lists[0];
        u.engine = lists[1];
        u.nos = lists[2];
        u.tyre = lists[3];
        R("FWindow", root);
    }

    /// <summary>
    /// Bar2 is made before Bar, so Bar follows it among the siblings. bar and bar2 hold their
    /// RectTransforms, and each image carries its own Gradient.
    /// </summary>
    static AttributeBar Bar(string name, Transform p, string key)
    {
        AttributeBar a = R(name, p).gameObject.AddComponent<AttributeBar>();
        L("Label", a.transform, key);
        Image b2 = I("Bar2", a.transform), b1 = I("Bar", a.transform);
        a.bar = b1.rectTransform;
        a.bar2 = b2.rectTransform;
        a.effect = b1.gameObject.AddComponent<Gradient>();
        a.effect2 = b2.gameObject.AddComponent<Gradient>();
        return a;
    }

    /// <summary>A part tile: selection outline, icon (choose), buy button with its price, equip button, equipped mark.</summary>
    static GameObject Tile(Transform p)
    {
        // Each button on the tile calls the CarPartItem handler of its own name: OnItemChoose,
        // OnItemBuy or OnItemEquip. The choose button's Image is the tile's icon, and the buy
        // button has no key, so its text is the Cost label.
        CarPartItem it = R("Tile", p).gameObject.AddComponent<CarPartItem>();
        Transform t = it.transform;
        it.outLine = I("OutLine", t).gameObject;
        it.icon = (Image)B("OnItemChoose", t, it).targetGraphic;
        Button buy = B("OnItemBuy", t, it);
        it.buyButton = buy.gameObject;
        it.cost = L("Cost", buy.transform);
        it.equipButton = B("OnItemEquip", t, it, "t_Equip").gameObject;
        it.equiped = L("Equiped", t, "t_Equiped").gameObject;
        return it.gameObject;
    }

    // Mode: the four mode previews (ModeShow shows the level's), StartGame, Back.
    static void ModeScene()
    {
        // The four previews start inactive, and ModeShow holds them in mode in the order of names.
        ModeShow m = Build.Add<ModeShow>("Mode");
        Transform root = m.transform;
        L("Title", root, "t_Mode");
        string[] names = { "StuntsMode", "StuntsTimeTrial", "DestroyingMode", "DestroyingTimeTrial" };
        m.mode = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            Transform v = T(names[i], root, false);
            m.mode[i] = v.gameObject;
            I("View", v);
            // Indices 0 and 1 are the stunt modes and 2 and 3 the destroying ones; odd indices are
            // time trials with an extra Time label. For example, i = 3 gives DestroyingTimeTrial
            // with t_Break and t_Time.
            L("Name", v, i < 2 ? "t_Stunt" : "t_Break");
            if (i % 2 == 1) L("Time", v, "t_Time");
        }
        B("StartGame", root, m, "t_Start");
        B("Back", root, m, "t_Back");
    }

    // Loading: the spinning wheel and text while the race scene loads.
    static void LoadingScene()
    {
        // LoadingCtrl is handed the transforms of its Lun image and its keyed Zi label, not the
        // components themselves.
        LoadingCtrl l = Build.Add<LoadingCtrl>("Loading");
        l.lun = I("Lun", l.transform).transform;
        l.zi = L("Zi", l.transform, "t_Loading").transform;
    }

    // Shop: four packs (coins and a Buy button with the price), Back, coins.
    static void ShopScene()
    {
        Shop s = Build.Add<Shop>("Shop");
        Transform root = s.transform;
        L("Title", root, "t_Shop");
        var coin = new Text[4];
        var price = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // Packs and buttons are numbered from 1 (for example, Buy1 calls Shop.Buy1), while the
            // arrays are indexed from 0.
            Transform pack = T("Pack" + (i + 1), root);
            I("Icon", pack);
            coin[i] = L("Coins", pack);
            price[i] = L("Price", B("Buy" + (i + 1), pack, s).transform);
        }
        // text1 to text4 take the price labels and cointext1 to cointext4 the coin labels, pack by
        // pack.
        s.text1 = price[0]; s.text2 = price[1]; s.text3 = price[2]; s.text4 = price[3];
        s.cointext1 = coin[0]; s.cointext2 = coin[1]; s.cointext3 = coin[2]; s.cointext4 = coin[3];
        B("Back", root, s, "t_Back");
        Coins(root);
    }

    // Dialog prefab: info text, "ok" (a tip: closes), "OnYes"/"OnNo".
    static Object DialogPrefab()
    {
        // The dialog root is an Image with no parent. ok is labelled t_OK but is given the method
        // OnNo, so it calls the same handler as the No button; yes and no call the handlers they
        // are named after.
        InfoWindowsCtrl d = I("Dialog", null).gameObject.AddComponent<InfoWindowsCtrl>();
        d.body = T("Body", d.transform);
        d.info = L("Info", d.body);
        d.ok = B("ok", d.body, d, "t_OK", null, "OnNo").gameObject;
        d.yes = B("OnYes", d.body, d, "t_Yes").gameObject;
        d.no = B("OnNo", d.body, d, "t_No").gameObject;
        return d.gameObject;
    }
}
