/*
 * Builds the race scenes and the assets they load in code, registering each with Host under the
 * name or path it is looked up by. Register names three layers and registers both race scenes with
 * one builder that differs only by the tutorial flag. It then reads the game data to register one
 * car per CarData key, a blank texture for each part texture path and one level per LevelData key.
 * The builders fill the fields of game components with objects made by small helpers. Race builds
 * the camera, scene data and UI, and creates InGame last, handing it the camera follow and the UI.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The race scenes "Game" and "Tutorial", the car and level prefabs and the particle effects, as the editor's scenes and prefabs hold them.</summary>
public static class RaceScenes
{
    /// <summary>
    /// These layer numbers are used for the car body, the road pieces and the walls, and Register
    /// gives them names through Host.
    /// </summary>
    const int CarLayer = 8, RoadLayer = 9, WallLayer = 10;

    public static void Register()
    {
        Host.SetLayerName(CarLayer, "CarCollider");
        Host.SetLayerName(RoadLayer, "Road");
        Host.SetLayerName(WallLayer, "Wall");
        Host.RegisterScene("Game", () => Race(false));
        Host.RegisterScene("Tutorial", () => Race(true));
        // The data manager is initialised from "gde_data" before any key is read, since every key
        // list below comes from it.
        GameDataEditor.GDEDataManager.Init("gde_data");
        List<string> keys;
        GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("CarData", out keys);
        // Each car is registered as "Car/<key>". The foreach variable is fresh on each pass, so
        // every lambda builds the car of its own key.
        foreach (string key in keys) Host.RegisterAsset("Car/" + key, () => Car(key));
        // The paint and tyre textures of the parts: missing art, a blank texture named after its path.
        GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("CarParts", out keys);
        foreach (string key in keys)
        {
            GDECarPartsData part;
            GDEDataManager.DataDictionary.TryGetCustom(key, out part);
            // Either path may be null or empty, and is then skipped.
            foreach (string path in new[] { part.texturePath, part.tyrePath })
                if (!string.IsNullOrEmpty(path)) Host.RegisterAsset(path, () => new Texture2D(64, 64) { name = path });
        }
        GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("LevelData", out keys);
        // Levels are numbered from 1 to the count of LevelData keys, not named after the keys. n
        // copies i because the for variable is shared by all the lambdas; without the copy, with
        // three keys, every lambda would build Level4.
        for (int i = 1; i <= keys.Count; i++) { int n = i; Host.RegisterAsset("Level/Level" + n, () => Level(n)); }
        // Smoke and sand get no lifetime and so no self-deleting component, while StarPar and the
        // explosion are deleted after 1 second.
        Host.RegisterAsset("Effects/WheelSmoke", () => Effect("WheelSmoke"));
        Host.RegisterAsset("Effects/WheelSand", () => Effect("WheelSand"));
        Host.RegisterAsset("Effects/StarPar", () => Effect("StarPar", 1));
        Host.RegisterAsset("Effects/Explosion", Explosion);
    }

    /// <summary>
    /// At sets a local position and returns what it was given, so placement can wrap a builder
    /// call. Mat makes a Standard-shader material with the given name, and Rend gives a new
    /// MeshRenderer either that material or one named after the object.
    /// </summary>
    static Transform T(string name, Transform p = null, bool active = true) { return Build.Obj(name, p, active).transform; }
    static Transform At(Transform t, float x, float y, float z) { t.localPosition = new Vector3(x, y, z); return t; }
    static C At<C>(C c, float x, float y, float z) where C : Component { At(c.transform, x, y, z); return c; }
    static Image I(string name, Transform p) { return Build.Add<Image>(name, p); }
    static Sprite S(string path) { return Resources.Load<Sprite>(path); }
    /// <summary>
    /// Fx loads the object at a Resources path as a GameObject.
    /// </summary>
    static GameObject Fx(string path) { return (GameObject)Resources.Load(path); }
    static Material Mat(string name) { return new Material(Shader.Find("Standard")) { name = name }; }
    static MeshRenderer Rend(string name, Transform p, Material m = null) { MeshRenderer r = Build.Add<MeshRenderer>(name, p); r.sharedMaterial = m ?? Mat(name); return r; }

    static Text L(string name, Transform p, string key = null, string text = "")
    {
        Text t = Build.Text(name, p, text);
        if (key != null) t.gameObject.AddComponent<TextLanguageChanger>().key = key;
        t.gameObject.AddComponent<NicerOutline>();
        return t;
    }

    /// <summary>
    /// Unlike MenuScenes.B, no method or argument can be passed, so the button's name is always its
    /// handler.
    /// </summary>
    static Button B(string name, Transform p, Component target, string key = null)
    {
        Button b = Build.Button(name, p, target);
        b.gameObject.AddComponent<ButtonSound>().click = new AudioClip { name = "click" };
        if (key != null) L("Label", b.transform, key);
        return b;
    }

    /// <summary>A road object: component C on a box collider (a trigger unless solid), tagged and placed.</summary>
    static C Item<C>(string name, Transform p, float x, float z, bool trigger = true, string tag = "RoadItem") where C : Component
    {
        // Items sit 0.5 up on their parent; callers change the position or collider afterwards
        // where a piece needs something else.
        C c = At(Build.Add<C>(name, p), x, 0.5f, z);
        c.gameObject.tag = tag;
        c.gameObject.AddComponent<BoxCollider>().isTrigger = trigger;
        return c;
    }

    static GameObject Effect(string name, float life = 0)
    {
        // A bare particle system; a positive life adds WFX_Demo_DeleteAfterDelay with that delay.
        ParticleSystem ps = Build.Add<ParticleSystem>(name);
        if (life > 0) ps.gameObject.AddComponent<WFX_Demo_DeleteAfterDelay>().delay = life;
        return ps.gameObject;
    }

    // WFX effect spawned by WFX_Demo: deleted after a second, debris in a random direction (a child, as
    // WFX_Demo_Wall turns the root to the wall), a mesh billboard and a flickering light.
    static Object Explosion()
    {
        GameObject e = Effect("Explosion", 1);
        // Debris, Billboard and Light are children of the effect root.
        Build.Add<ParticleSystem>("Debris", e.transform).gameObject.AddComponent<WFX_Demo_RandomDir>();
        WFX_ParticleMeshBillboard b = Build.Add<WFX_ParticleMeshBillboard>("Billboard", e.transform);
        // The billboard's particle renderer gets a quad mesh: the four corners of a 2 by 2 square
        // in the XY plane, centred on the origin.
        b.GetComponent<ParticleSystemRenderer>().mesh = new Mesh { name = "Quad", vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) } };
        Build.Add<WFX_LightFlicker>("Light", e.transform);
        return e;
    }

    // Car/<key>: CarInput + VehicleController + Rigidbody + StuntCtrl, body, four wheels, nitro, tilt pivots, shadow.
    static Object Car(string key)
    {
        // The car root is named after its data key. Its CarInput gets the key as carName and two
        // new materials named key_body and key_wheel.
        CarInput c = Build.Add<CarInput>(key);
        Transform root = c.transform;
        c.carName = key;
        c.bodyMaterial = Mat(key + "_body");
        c.wheelMaterial = Mat(key + "_wheel");
        root.gameObject.AddComponent<FlashEffect>();
        root.gameObject.AddComponent<CAR>();
        // The body carries the car's tag and layer and a 2 by 1 by 4.2 box collider, so it reaches
        // 2.1 units forward and back and 1 unit to each side.
        GameObject body = Rend("Body", root, c.bodyMaterial).gameObject;
        body.tag = "CarBody";
        body.layer = CarLayer;
        body.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4.2f);
        // VehicleController is fetched, not added, so it must already be on the root once
        // CarInput, FlashEffect and CAR are there; otherwise v is null here.
        VehicleController v = c.GetComponent<VehicleController>();
        v.NumWheels = 4;
        v.EBrakePower = 5000;
        v.LimitHorizontalVelocity = true;
        v.MaxHorizontalVelocity = 30;
        v.HasInAirControl = true;
        v.InAirYawSpeed = v.InAirPitchSpeed = v.InAirRollSpeed = 60;
        v.CenterOfMass = new Vector3(0, -0.5f, 0);
        string[] names = { "FL", "FR", "RL", "RR" };
        // Wheel order is FL, FR, RL, RR: even indices are on the left at x = -0.9, and indices 0
        // and 1 are at the front at z = 1.4. For example, i = 3 gives RR at (0.9, 0, -1.4), with
        // no steering and with the e-brake. Each wheel's collider and visible wheel share one
        // position, and every wheel has torque 20.
        for (int i = 0; i < 4; i++)
        {
            bool front = i < 2;
            float x = i % 2 == 0 ? -0.9f : 0.9f, z = front ? 1.4f : -1.4f;
            v.Wheels.Add(new WheelControl
            {
                Collider = At(Build.Add<WheelCollider>("Wheel" + names[i] + "Collider", root), x, 0, z),
                Transform = At(Rend("Wheel" + names[i], root, c.wheelMaterial).transform, x, 0, z),
                Torque = 20, HasTorque = true, SteerAngle = front ? 30 : 0, HasSteering = front, HasEBrake = !front
            });
        }
        // The nitro effect sits at z = -2.2, just behind the body's back face at -2.1. Like the
        // stunt effect below, it does not play on awake.
        ParticleSystem nos = At(Build.Add<ParticleSystem>("NosEffect", root), 0, 0.4f, -2.2f);
        nos.playOnAwake = false;
        Rend("Fire", nos.transform).gameObject.AddComponent<FireTween>();
        StuntCtrl s = root.gameObject.AddComponent<StuntCtrl>();
        s.stuntOverEffect = Build.Add<ParticleSystem>("StuntEffect", root);
        s.stuntOverEffect.playOnAwake = false;
        // The tilt pivots sit at x = -1 and 1, on the body's two sides.
        c.tiltL = At(T("tiltL", root), -1, 0, 0);
        c.tiltR = At(T("tiltR", root), 1, 0, 0);
        // The shadow gets its own quad renderer, the car root as target and an offset of 0.05 up.
        Shadow sh = Build.Add<Shadow>("Shadow", root);
        Rend("ShadowQuad", sh.transform);
        sh.target = root;
        sh.offset = new Vector3(0, 0.05f, 0);
        return root.gameObject;
    }

    // Level/Level<n> (one layout for all): road pieces, walls, stars, breakable props, speed items, giant, ramp, checkpoint, triggers, water, finish.
    static Object Level(int n)
    {
        // Every level number gets this same layout; only the root's name carries n.
        Transform root = T("Level" + n);
        for (int i = 0; i < 3; i++)
        {
            // Three solid road pieces, each 50 long and 12 wide, are centred at z = 20, 70 and
            // 120, so together they cover z = -5 to 145. A y of -0.5 with height 1 puts their top
            // at 0, replacing the 0.5 that Item sets.
            Ground g = Item<Ground>("Road" + (i + 1), root, 0, i * 50 + 20, false, "Ground");
            g.transform.localPosition = new Vector3(0, -0.5f, i * 50 + 20);
            g.GetComponent<BoxCollider>().size = new Vector3(12, 1, 50);
            g.gameObject.layer = RoadLayer;
            // Only the middle piece sets WheelSand as its particle name and a changePercent of
            // -0.2.
            if (i == 1) { g.parName = "WheelSand"; g.changePercent = -0.2f; }
            RoadPointDate d = g.gameObject.AddComponent<RoadPointDate>();
            // P0 and P1 mark the two ends of each piece, 25 units either side of its centre.
            d.list = new[] { new RoadPoint { p0 = At(T("P0", g.transform), 0, 0, -25), p1 = At(T("P1", g.transform), 0, 0, 25) } };
            d.roadCounts = 1;
        }
        // The walls sit at x = -6.5 and 6.5 and are 1 thick, so their inner faces are 6 out, at
        // the road's edges. At 150 long and centred at z = 70, they span the same z range as the
        // road.
        foreach (float x in new[] { -6.5f, 6.5f })
        {
            BoxCollider w = Item<Transform>(x < 0 ? "WallL" : "Wall", root, x, 70, false, "Untagged").GetComponent<BoxCollider>();
            w.size = new Vector3(1, 3, 150);
            w.gameObject.layer = WallLayer;
        }
        // The StarPar effect is loaded once, and its particle system is shared by all eight stars.
        GameObject starPar = Fx("Effects/StarPar");
        for (int i = 1; i <= 8; i++)
        {
            // Stars run from z = 12 to 96, 12 apart. x cycles through 0, 3 and -3 for i = 1, 2 and
            // 3, then starts again at i = 4, and the delay grows by 0.1 per star.
            Star s = Item<Star>("Star" + i, root, (i % 3 - 1) * 3, i * 12, true);
            s.par = starPar.GetComponent<ParticleSystem>();
            s.delay = i * 0.1f;
        }
        // Plate and Box are built as solid props, then their colliders are switched to triggers;
        // only the plate gets SwiftShadow.
        Plate plate = Prop<Plate>("Plate", "plate", root, -3, 25);
        plate.GetComponent<BoxCollider>().isTrigger = true;
        plate.gameObject.AddComponent<SwiftShadow>();
        Plate box = Prop<Plate>("Box", "box", root, 3, 28);
        box.GetComponent<BoxCollider>().isTrigger = true;
        // Each gets two kinematic pieces, at local x = -0.5 and 0.5, whose colliders start
        // disabled.
        foreach (Plate p in new[] { plate, box })
            for (int i = 1; i <= 2; i++)
            {
                Rigidbody piece = At(Build.Add<Rigidbody>("Piece" + i, p.transform), i - 1.5f, 0, 0);
                piece.isKinematic = true;
                piece.gameObject.AddComponent<BoxCollider>().enabled = false;
            }
        // The Tyres group at z = 35 holds three tyres at local x = -1, 0 and 1, each marked
        // isInGroup. The group's itemName matches theirs.
        ItemGroups group = At(Build.Add<ItemGroups>("Tyres", root), 0, 0, 35);
        group.itemName = "tyre";
        for (int i = 1; i <= 3; i++) Prop<Tyre>("Tyre" + i, "tyre", group.transform, i - 2, 0).isInGroup = true;
        Prop<Tyre>("Tyre", "tyre", root, -4, 38);
        // Cone and Barrel also use the Tyre component; only their itemName differs.
        Prop<Tyre>("Cone", "cone", root, 4, 40);
        Prop<Tyre>("Barrel", "barrel", root, -2, 42);
        // SpeedLimit is a trigger with a limit of 20, while SubSpeed is solid.
        Item<SpeedLimit>("SpeedLimit", root, 0, 45).speedLimit = 20;
        Item<SubSpeedItem>("SubSpeed", root, 4, 50, false);
        Giant giant = Item<Giant>("Giant", root, 0, 60);
        // The three giant triggers are children of the giant, placed relative to it at x = -1, 0
        // and 1.
        for (int i = 1; i <= 3; i++) Item<GiantTrigger>("GiantTrigger" + i, giant.transform, i - 2, 0, true, "Untagged");
        Tiltitem ramp = Item<Tiltitem>("Ramp", root, -4, 70);
        // The ramp's distance and speed are both 15.
        ramp.distance = ramp.speed = 15;
        // The road trigger spans the road's width and the z range from 55 to 95.
        Item<RoadTrigger>("RoadTrigger", root, 0, 75, true, "Untagged").GetComponent<BoxCollider>().size = new Vector3(12, 4, 40);
        SavePoint save = Item<SavePoint>("SavePoint1", root, 0, 80, true, "Untagged");
        save.savePoint = At(T("Point", save.transform), 0, 0, 0);
        // The outside trigger spans x = 10 to 30, beyond the right wall, along the road's whole
        // length.
        Item<OutSideTriger>("OutSide", root, 20, 70, true, "Untagged").GetComponent<BoxCollider>().size = new Vector3(20, 20, 150);
        // Far below the road, so the car parked at -100 after the results is not sent back.
        WaterCtrl water = Item<WaterCtrl>("Water", root, 0, 100, true, "Untagged");
        water.transform.localPosition = new Vector3(0, -120, 100);
        water.par = Build.Add<ParticleSystem>("Splash", water.transform);
        water.par.playOnAwake = false;
        CameraTrigger ct = Item<CameraTrigger>("CameraTrigger", root, 0, 90, true, "Untagged");
        // The camera name Car1 and the point (8, 3, 0) match the Car1 view that Race adds to the
        // follow camera.
        ct.CameraName = "Car1";
        ct.cameraPoint = At(T("Point", ct.transform), 8, 3, 0);
        CameraTrigger fixedCam = Item<CameraTrigger>("FixedCamera", root, 0, 110, true, "Untagged");
        // FixedCamera sets useFixedCamera and a point at (10, 5, 0) instead of a camera name.
        fixedCam.useFixedCamera = true;
        fixedCam.cameraPoint = At(T("Point", fixedCam.transform), 10, 5, 0);
        // The finish door at z = 140 is inside the last road piece, which ends at 145.
        Item<FinishDoor>("FinishDoor", root, 0, 140, true, "Untagged");
        return root.gameObject;
    }

    /// <summary>
    /// Breakable props are solid items that get the given itemName and a Rigidbody.
    /// </summary>
    static P Prop<P>(string name, string itemName, Transform p, float x, float z) where P : ToBreakItem
    {
        P b = Item<P>(name, p, x, z, false);
        b.itemName = itemName;
        b.gameObject.AddComponent<Rigidbody>();
        return b;
    }

    // Game / Tutorial: camera with its views and the effects wall, scene data, start and results points, sun, crowd, arrow, UI, InGame.
    static void Race(bool tutorial)
    {
        // The main camera is tagged MainCamera, the tag that Camera.main looks up.
        Camera cam = Build.Add<Camera>("Main Camera");
        cam.gameObject.tag = "MainCamera";
        cam.gameObject.AddComponent<CameraScale>();
        SmoothFollow follow = cam.gameObject.AddComponent<SmoothFollow>();
        Transform views = T("CameraViews");
        // The views are stored in this order, which fixes each one's index in cameraIndexs: Car0
        // is 0, InAir 1, CarBoost 2, CarDrifting 3, Pause 4 and Car1 5.
        follow.cameraIndexs = new[] { View("Car0", views, 0, 3, -7, 15, 0), View("InAir", views, 0, 6, -10, 25, 0), View("CarBoost", views, 0, 2.5f, -9, 10, 0),
            View("CarDrifting", views, 3, 3, -7, 15, -20), View("Pause", views, 4, 2, 4, 15, -135), View("Car1", views, 8, 3, 0, 15, -90) };
        WFX_Demo demo = Build.Add<WFX_Demo>("WFX_Demo");
        demo.ParticleExamples = new[] { Fx("Effects/Explosion") };
        // The effects wall is a child of the camera, 10 units ahead of it, with a 100 by 100 by 1
        // collider. Its demo is the WFX_Demo whose only example is the explosion prefab.
        WFX_Demo_Wall wall = At(Build.Add<WFX_Demo_Wall>("WFX_Demo_Wall", cam.transform), 0, 0, 10);
        wall.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        wall.demo = demo;
        SceneDate data = Build.Add<SceneDate>("SceneDate");
        // Wheel ground effects: index 0 is smoke and index 1 is sand.
        data.wheelGtoundEffects = new[] { Fx("Effects/WheelSmoke"), Fx("Effects/WheelSand") };
        At(T("StartPoint"), 0, 0.5f, 0);
        // GameOverPoint is passed on to the results panel, which puts CarParent under it.
        Transform over = At(T("GameOverPoint"), 0, 3, -8);
        Sun sun = At(Build.Add<Sun>("Sun"), 0, 50, 0);
        sun.gameObject.AddComponent<Light>();
        // The sun is given the camera as its target and (10, 0, 10) as its position.
        sun.target = cam.transform;
        sun.position = new Vector3(10, 0, 10);
        PeopleStage crowd = At(Rend("Crowd", null).gameObject.AddComponent<PeopleStage>(), -10, 1, 60);
        crowd.p0 = Resources.Load<Texture>("People/p0");
        crowd.p1 = Resources.Load<Texture>("People/p1");
        At(Rend("Arrow", null).gameObject.AddComponent<RollArrow>(), 0, 0.1f, 68);
        // The tutorial adds five trigger cubes at the scene root, with indices 0 to 4 at z = 5,
        // 25, 45, 65 and 85.
        if (tutorial)
            for (int i = 0; i < 5; i++) Item<TutorialCube>("TutorialCube" + i, null, 0, 5 + i * 20, true, "Untagged").index = i;
        // InGame is made last, once the camera follow and the UI exist.
        InGame game = Build.Add<InGame>("InGame");
        game.followCamera = follow;
        game.ui = UI(over, game);
    }

    /// <summary>
    /// A named camera view at a local position, turned by pitch about x and by yaw about y.
    /// </summary>
    static Transform View(string name, Transform p, float x, float y, float z, float pitch, float yaw)
    {
        Transform t = At(T(name, p), x, y, z);
        t.localEulerAngles = new Vector3(pitch, yaw, 0);
        return t;
    }

    // The race UI: HUD (GameRun), controls, pause panel with control pages, results, tutorial tips, house ad, black fade.
    static InGameUI UI(Transform over, InGame game)
    {
        // The UI root is named Canvas and holds InGameUI, and the HUD is the GameRun object under
        // its own tween.
        InGameUI ui = Build.Add<RectTransform>("Canvas").gameObject.AddComponent<InGameUI>();
        Transform canvas = ui.transform;
        Transform run = Build.Add<RectTransform>("GameRun", canvas);
        run.gameObject.AddComponent<UITween>().tweenName = "GameRun";
        ui.gameRunUi = run.gameObject;
        ui.speedText = L("Speed", run);
        ui.scoretext = L("Score", run);
        ui.timeText = L("Time", run);
        // The star, stunt and break counters start at "0", and the stunt and break bars are held
        // as whole objects.
        ui.starText = L("Stars", T("StarBar", run), null, "0");
        ui.stuntBar = T("StuntBar", run).gameObject;
        ui.stuntText = L("Stunts", ui.stuntBar.transform, null, "0");
        ui.breakBar = T("BreakBar", run).gameObject;
        ui.breakText = L("Destroyed", ui.breakBar.transform, null, "0");
        ui.nosBar = Build.Add<RectTransform>("NosBar", run).gameObject.AddComponent<NosBar>();
        ui.nosBar.valueBar = I("Value", ui.nosBar.transform);
        ui.balanceBar = Build.Add<RectTransform>("BalanceBar", run).gameObject.AddComponent<BalanceBar>();
        ui.balanceBar.pointer = I("Pointer", ui.balanceBar.transform).rectTransform;
        ui.showInfoPanel = Build.Add<RectTransform>("InfoPanel", run).gameObject.AddComponent<StuntInfoPanel>();
        ui.showInfoPanel.infoText = L("Info", ui.showInfoPanel.transform);
        // The stunt info text starts inactive, and the big info bar gets its own Text as text.
        ui.showInfoPanel.infoText.gameObject.SetActive(false);
        ui.showBigInfo = L("BigInfo", run).gameObject.AddComponent<BigInfoBar>();
        ui.showBigInfo.text = ui.showBigInfo.GetComponent<Text>();
        Button pause = B("PauseGame", run, ui);
        // The pause button's icon gets ColorFollow, with the button as its target.
        I("Icon", pause.transform).gameObject.AddComponent<ColorFollow>().target = pause;
        B("BackSavePoint", run, ui);
        // One control page per control type (0 buttons, 1 tilt); touch buttons are named after their press/release handlers.
        string[][] ctrls = { new[] { "OnUpDown", "OnUpUp", "OnDownDown", "OnDownUp", "OnThrottleDown", "OnThrottleUp", "BreakDown", "BreakUp", "BoostDown", "BoostUp" },
            new[] { "OnThrottleDown", "OnThrottleUp", "BreakDown", "BreakUp", "BoostDown", "BoostUp" } };
        // ctrls[0] holds ten buttons and ctrls[1] six; the tilt page has no up and down buttons.
        ui.ctrls = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            ui.ctrls[i] = Build.Add<RectTransform>("Ctrl" + i, run).gameObject;
            foreach (string h in ctrls[i]) B(h, ui.ctrls[i].transform, ui);
        }
        // The pause panel starts hidden by its tween. Its buttons call the InGameUI handlers
        // ContinueGame, ResetGame and BackGarage.
        Transform pausePanel = Build.Add<RectTransform>("Pause", canvas);
        UITween tw = pausePanel.gameObject.AddComponent<UITween>();
        tw.tweenName = "Pause";
        tw.startHidden = true;
        L("Title", pausePanel, "t_Pause");
        B("ContinueGame", pausePanel, ui, "t_Continue");
        B("ResetGame", pausePanel, ui, "t_Retry");
        B("BackGarage", pausePanel, ui, "t_Garage");
        PauseSetCtrl set = Build.Add<RectTransform>("PauseSet", pausePanel).gameObject.AddComponent<PauseSetCtrl>();
        L("Label", set.transform, "t_Control");
        set.page = Build.Add<RectTransform>("Page", set.transform);
        // The control pages are two labels, with Tilt placed 450 units right of Buttons within the
        // page. Left and Right call PauseSetCtrl's handlers.
        set.list = new[] { L("Buttons", set.page, null, "Buttons").gameObject, At(L("Tilt", set.page, null, "Tilt"), 450, 0, 0).gameObject };
        set.left = B("Left", set.transform, set).gameObject;
        set.right = B("Right", set.transform, set).gameObject;
        ui.gameover = Results(canvas, ui, over);
        // The tutorial panel starts inactive and holds five tips, indexed 0 to 4 in tips. Each tip
        // has en and cn sprites, plus a finger image and an arrow for Tip2Animate.
        ui.TutorialPanel = Build.Obj("TutorialPanel", canvas, false);
        ui.tips = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            Image tip = I("Tip" + i, ui.TutorialPanel.transform);
            ImageLanguageChanger lc = tip.gameObject.AddComponent<ImageLanguageChanger>();
            lc.enSprite = S("UI/tip" + i + "_en");
            lc.cnSprite = S("UI/tip" + i + "_cn");
            Tip2Animate a = tip.gameObject.AddComponent<Tip2Animate>();
            a.finger = I("Finger", tip.transform);
            a.arrow = I("Arrow", tip.transform).rectTransform;
            ui.tips[i] = tip.gameObject;
        }
        B("ClosePanel", ui.TutorialPanel.transform, ui, "t_Close");
        // The house ad is held by InGame, not by the UI. It starts inactive, and its button calls
        // moregames.OnPress.
        game.housead = Build.Obj("HouseAd", canvas, false);
        moregames more = game.housead.AddComponent<moregames>();
        more.moregamesbtn = B("OnPress", game.housead.transform, more).gameObject;
        // The black foreground starts clear and disabled.
        ui.blackForeground = I("Black", canvas);
        ui.blackForeground.color = Color.clear;
        ui.blackForeground.enabled = false;
        return ui;
    }

    // Results panel (GameOver, shown by StartGameOver): three target rows, medal, score, coins, Retry/Garage/Next.
    static GameOver Results(Transform canvas, InGameUI ui, Transform over)
    {
        // The results panel starts inactive, and its CarParent is made under the game-over point,
        // outside the canvas.
        GameOver g = Build.Add<RectTransform>("GameOver", canvas).gameObject.AddComponent<GameOver>();
        Transform root = g.transform;
        g.gameObject.SetActive(false);
        g.carParent = T("CarParent", over);
        g.Scoreboard = I("Scoreboard", root);
        g.medal = I("Medal", root);
        g.breakImage = S("UI/scoreboard_break");
        g.otherImage = S("UI/icon_break");
        // Medal sprites sit at indices 0 to 3, as in the level cards.
        g.medalsImage = new[] { S("UI/medal0"), S("UI/medal1"), S("UI/medal2"), S("UI/medal3") };
        string[] rows = { "t_Time", "t_Star" };
        g.list = new GameObject[3];
        g.yess = new Transform[3];
        g.selfTextList = new Text[3];
        g.targetTextList = new Text[3];
        // For each row i, selfTextList[i] holds the player's value, targetTextList[i] the target,
        // list[i] a Reached image and yess[i] a Yes mark. Rows 0 and 1 are time and stars.
        for (int i = 0; i < 3; i++)
        {
            Transform row = T("Row" + i, root);
            // The third row's icon is GameOver.other (stunts, or the break icon in a destroying mode).
            if (i < 2) L("Label", row, rows[i]); else g.other = I("Icon", row);
            g.selfTextList[i] = L("Self", row);
            g.targetTextList[i] = L("Target", row);
            g.list[i] = I("Reached", row).gameObject;
            g.yess[i] = I("Yes", row).transform;
        }
        L("Label", T("ScoreRow", root), "t_Score");
        g.score = L("ResultScore", root);
        L("Label", T("CoinRow", root), "t_Coin");
        g.coin = L("ResultCoin", root);
        // Retry and Garage reuse the names of the pause panel's buttons, so they call the same
        // InGameUI handlers, and NextLevel calls InGameUI.NextLevel.
        B("ResetGame", root, ui, "t_Retry");
        B("BackGarage", root, ui, "t_Garage");
        B("NextLevel", root, ui, "t_Next");
        return g;
    }
}
