/*
 * Drives level 1 races through Player commands and checks InGame's score, nitro, camera modes,
 * stunts, balance bar, road triggers, results and pause. ToRace reaches the Game scene from the
 * garage through Mode and Loading. Tests then press and release keys, set speed, roll the car, hit
 * and leave triggers, start and end flight and wait, and advance the host clock with Host.Run or
 * Host.Frame. Results are read back from InGame, the follow camera, the car's Rigidbody and
 * transforms, and the shown texts.
 */
using GameDataEditor;
using UnityEngine;
using Xunit;

/// <summary>The race, driven as the Player drives it.</summary>
public class RaceJobTests : Game
{
    /// <summary>From the garage through Mode and Loading into level 1 in car1.</summary>
    static InGame ToRace()
    {
        // The first StartGame leaves the garage for Mode, and the second leaves Mode for the race;
        // each Go waits three seconds for the fade.
        ToGarage();
        Go("StartGame");
        Go("StartGame");
        Assert.Equal("Game", Application.loadedLevelName);
        return InGame.single;
    }

    // No physics runs here: a test sets the car's speed where the engine would.
    static Rigidbody Body(InGame g) => g.car.GetComponent<Rigidbody>();
    /// <summary>
    /// Positions count as equal within 0.05 units, because following and snapping settle close to a
    /// target without always reaching it exactly.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.05f;

    [Fact]
    public void RaceSetUpReadsTheLevelMakesCarAndLevelAndFollowsTheCar()
    {
        // Set before the race is built, so the race shows the Ctrl1 controls rather than Ctrl0.
        Main.ctrlType = 1;
        InGame g = ToRace();
        // Level 1 is a stunt level needing 120 seconds, 3 stars and 2 of the other target; the
        // stunt mode shows StuntBar, not BreakBar.
        Assert.Equal((InGame.GameMode.StuntMode, 120f, 3, 2), (g.gameMode, g.needTime, g.needStar, g.needOther));
        Assert.Equal(("car1", 34f), (g.car.carName, g.car.GetVehicleController().MaxHorizontalVelocity));
        Assert.NotNull(Host.Find("Level1(Clone)"));
        Assert.Equal(Host.Find("StartPoint").transform.position, g.car.transform.position);
        Assert.Same(g.car.transform, g.followCamera.target);
        Assert.Equal("Car0", g.followCamera.nowIndex);
        // Right after setup the camera sits 3 up and 7 behind the car.
        Assert.True(Near(g.car.transform.position + new Vector3(0, 3, -7), g.followCamera.transform.position));
        Assert.NotNull(Host.Find("Ctrl1"));
        Assert.Null(Host.Find("Ctrl0"));
        Assert.NotNull(Host.Find("StuntBar"));
        Assert.Null(Host.Find("BreakBar"));
        float t = g.time;
        Host.Run(1);
        // The race clock follows game time: one second of running adds about one second.
        Assert.InRange(g.time - t, 0.98f, 1.02f);
        Assert.Matches(@"^00:0\d:\d\d$", TextOf("Time"));
        NoErrors();
    }

    [Fact]
    public void DrivingSteersBoostsDriftsShowsSpeedAndHitsWalls()
    {
        InGame g = ToRace();
        VehicleController v = g.car.GetVehicleController();
        Do("press W", "press D");
        // W reads as throttle -1 and D as steering 1, in the signs the controller uses.
        Assert.Equal((-1f, 1f), (v.throttle, v.steering));
        Do("release D");
        Do("speed 5");
        Host.Run(2);
        // Speed is shown in km/h: 5 m/s × 3.6 = 18.
        Assert.Equal("SPD:18km/h", TextOf("Speed"));
        float nos = g.car.nowNos;
        Do("press B", "wait 1");
        Assert.True(v.boost && AudioController.IsPlaying("Nos"));
        Assert.Equal(("CarBoost", true), (g.followCamera.nowIndex, g.followCamera.isShaking));
        // One second of boost uses about one unit of nitro, within 0.05.
        Assert.InRange(g.car.nowNos, nos - 1.05f, nos - 0.95f);
        Do("release B", "press F", "release F");
        Assert.False(v.boost || AudioController.IsPlaying("Nos"));
        // Pressing and releasing F starts a drift, which switches the camera mode and spawns an
        // Info text with the drift label, a plus sign and a nonzero score.
        Assert.True(v.drifting);
        Assert.Equal("CarDrifting", g.followCamera.nowIndex);
        Assert.Matches("^漂移\n\\+[1-9]", TextOf("Info(Clone)"));
        Host.Run(1.5f);
        Assert.False(v.drifting);
        // The drift ends within 1.5 seconds and its points, 400 to 900, go to the score that the
        // Score text mirrors.
        Assert.InRange(g.score, 400, 900);
        Assert.Equal("SCORE:" + g.score, TextOf("Score"));
        Assert.Equal("Car0", g.followCamera.nowIndex);
        Do("speed 20", "hit Wall");
        // Hitting Wall at 20 cuts the car's speed to 5.
        Assert.Equal(5, Body(g).velocity.magnitude, 2);
        NoErrors();
    }

    [Fact]
    public void AirStuntScoresAndGivesNitroOnAGoodLandingAndCrashesOnABadOne()
    {
        InGame g = ToRace();
        float nos = g.car.nowNos;
        // The stunt key works only in the air, and while it runs the camera uses the InAir mode.
        Do("air", "press 1");
        Assert.True(g.car.GetStuntCtrl().isStunting);
        Assert.Equal("InAir", g.followCamera.nowIndex);
        Do("wait 1", "land", "wait 0.1");
        // A good landing scores 100 and one stunt point, adds 2 nitro and sets the car upright
        // within one degree.
        Assert.Equal((100, 1), (g.score, g.stuntPoint));
        Assert.Equal(nos + 2, g.car.nowNos, 2);
        Assert.True(Quaternion.Angle(Quaternion.identity, g.car.transform.rotation) < 1);
        Assert.Equal("Car0", g.followCamera.nowIndex);
        g.car.transform.position = new Vector3(0, 0.5f, 30);
        // Landing straight after the second stunt key cancels the stunt: no points, and after 3.5
        // seconds the car is put back at StartPoint.
        Do("air", "press 2", "land");
        Assert.False(g.car.GetStuntCtrl().isStunting);
        Assert.Equal((100, 1), (g.score, g.stuntPoint));
        Host.Run(3.5f);
        Assert.Equal(Host.Find("StartPoint").transform.position, g.car.transform.position);
        NoErrors();
    }

    [Fact]
    public void TwoWheelDrivingFromARampBalancesScoresByTimeAndEnds()
    {
        InGame g = ToRace();
        BalanceBar bar = g.ui.balanceBar;
        // Hitting Ramp while rolled by 30 starts two-wheel driving: the car is parented to tiltL,
        // the balance bar shows and one stunt point is given.
        Do("roll 30", "hit Ramp");
        Assert.True(g.car.GetIsTilting() && bar.gameObject.activeSelf);
        Assert.Same(g.car.tiltL, g.car.transform.parent);
        Assert.Equal(1, g.stuntPoint);
        Host.Run(0.5f);
        Assert.InRange(bar.nowPercent, 0.06f, 0.9f);
        // The pointer's x is nowValue scaled by the bar's range.
        Assert.Equal(bar.nowValue * bar.range, bar.pointer.anchoredPosition.x, 3);
        Host.Run(0.7f);
        // About 1.2 seconds after the ramp the tilt ends on its own; the car is unparented about
        // 15 units on and has scored about 1000 for the time on two wheels.
        Assert.False(g.car.GetIsTilting() || bar.gameObject.activeSelf);
        Assert.Null(g.car.transform.parent);
        Assert.InRange(g.car.transform.position.z, 14, 16);
        Assert.InRange(g.score, 950, 1050);
        int before = g.score;
        // Steering during the tilt tips the bar over (isover), so the tilt ends early and gives
        // less, 300 to 800, though it still counts a stunt point.
        Do("roll 30", "press D", "hit Ramp", "wait 0.8");
        Assert.True(bar.isover);
        Assert.False(g.car.GetIsTilting());
        Assert.InRange(g.score - before, 300, 800);
        Assert.Equal(2, g.stuntPoint);
        NoErrors();
    }

    [Fact]
    public void RoadItemsScoreSlowResetAndSwitchCameras()
    {
        // No IsFrist is saved yet, so Play leads to the Tutorial scene, where these road items are
        // placed.
        Go("En");
        Go("Play");
        InGame g = InGame.single;
        Do("hit TutorialCube0");
        // The tutorial cube freezes time and shows Tip0 until ClosePanel restores timeScale 1.
        Assert.Equal(("Tutorial", 0f), (Application.loadedLevelName, Time.timeScale));
        Assert.NotNull(Host.Find("Tip0"));
        Go("ClosePanel", 0.1f);
        Assert.Equal(1, Time.timeScale);
        Do("hit Star1", "hit Plate", "hit Plate", "hit Tyre1", "hit Tyre2", "hit GiantTrigger1", "hit GiantTrigger2");
        Assert.Null(Host.Find("Star1"));
        Assert.False(Host.Find("Piece1").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal((1, 2, 0), (g.stars, g.destoryPoint, g.stuntPoint));
        Do("hit GiantTrigger3");
        // GiantTrigger3 gives the first stunt point, and the score is the sum 410 built from the
        // items hit so far.
        Assert.Equal((1, 50 + 30 + 30 + 300), (g.stuntPoint, g.score));
        Do("speed 30", "hit SpeedLimit");
        // The speed limit caps the car's speed at 20.
        Assert.Equal(20, Body(g).velocity.magnitude, 2);
        Vector3 save = Host.Find("SavePoint1").transform.position;
        // Leaving OutSide after SavePoint1 returns the car to that save point about a second
        // later.
        Do("hit SavePoint1", "hit OutSide", "leave OutSide", "wait 1.1");
        Assert.True(Near(save, g.car.transform.position));
        Do("hit Water");
        Assert.True(Host.Find("Splash").GetComponent<ParticleSystem>().isPlaying);
        Do("drop 131");                             // more than 10 below the water
        Assert.True(Near(save, g.car.transform.position));
        Do("hit CameraTrigger");
        Assert.Equal("Car1", g.followCamera.nowIndex);
        // Leaving the camera trigger switches back to Car0 within 0.1 seconds.
        Do("leave CameraTrigger", "wait 0.1");
        Assert.Equal("Car0", g.followCamera.nowIndex);
        NoErrors();
    }

    [Fact]
    public void FinishDoorShowsResultsKeepsTheBestAndUnlocksTheNextLevel()
    {
        InGame g = ToRace();
        // Three stars, the three giant triggers and a good landing are collected before the
        // finish, enough for every target met.
        Do("hit Star1", "hit Star2", "hit Star3", "hit GiantTrigger1", "hit GiantTrigger2", "hit GiantTrigger3");
        Do("air", "press 1", "wait 1", "land", "hit FinishDoor");
        Assert.Equal(InGame.GameState.Over, g.gameState);
        Assert.True(g.car.isStop);
        // The results panel appears within six seconds of the finish.
        Host.Run(6);
        GameOver r = g.ui.gameover;
        Assert.True(r.gameObject.activeSelf);
        Assert.Equal(new[] { "02:00:00", "x3", "x2" }, System.Array.ConvertAll(r.targetTextList, t => t.text));
        Assert.Equal(("x3", "x2"), (r.selfTextList[1].text, r.selfTextList[2].text));
        Assert.All(r.yess, y => Assert.True(y.gameObject.activeSelf));
        Assert.Same(r.medalsImage[3], r.medal.sprite);
        // 550 points pay 55 coins, added to the 0 the player began with.
        Assert.Equal(("550", "55", 55), (r.score.text, r.coin.text, Main.coins));
        GDELevelDataData level1 = Data<GDELevelDataData>("level1");
        // The result is written to level1's record, and level2 is unlocked.
        Assert.Equal((3, 550), (level1.nowMedal, level1.score));
        Assert.True(Data<GDELevelDataData>("level2").isUnlock);
        Go("NextLevel");
        Assert.Equal("Mode", Application.loadedLevelName);
        Assert.Equal((2, "Level2"), (Main.nowLevel, Main.levelName));
        NoErrors();
    }

    [Fact]
    public void PauseFreezesTheRaceKeepsTheControlTypeAndRetriesOrLeaves()
    {
        InGame g = ToRace();
        Go("PauseGame", 1);
        // Pausing stops game time, sets the Pause state and switches the camera to its Pause mode.
        Assert.Equal((0f, InGame.GameState.Pause, "Pause"), (Time.timeScale, g.gameState, g.followCamera.nowIndex));
        Assert.Equal(Vector3.one, Host.Find("ContinueGame").transform.parent.localScale);
        Assert.Null(Host.Find("GameRun"));
        Assert.Null(Host.Find("Left"));
        float t = g.time;
        Go("Right", 1);
        // With time frozen, the race clock does not move while the pause pages are turned.
        Assert.Equal(t, g.time);
        // Turning to the second pause page sets control type 1 and saves it as CtrlType; the page
        // slides to x = -450.
        Assert.Equal((1, 1), (Main.ctrlType, PlayerPrefs.GetInt("CtrlType")));
        Assert.Equal(-450, Host.Find("Page").transform.localPosition.x, 2);
        Assert.Null(Host.Find("Right"));
        Assert.NotNull(Host.Find("Left"));
        Go("ContinueGame", 1);
        Assert.Equal((1f, InGame.GameState.Run), (Time.timeScale, g.gameState));
        Assert.Null(Host.Find("ContinueGame"));
        Assert.NotNull(Host.Find("Ctrl1"));
        Assert.Null(Host.Find("Ctrl0"));
        Go("PauseGame", 1);
        Go("ResetGame");
        Assert.Equal(("Game", 1f), (Application.loadedLevelName, Time.timeScale));
        // ResetGame reloads the race with a new InGame, unpaused and keeping control type 1.
        Assert.NotSame(g, InGame.single);
        Assert.NotNull(Host.Find("Ctrl1"));
        Go("PauseGame", 1);
        Do("press Escape", "wait 1");                // reloads at once, no longer frozen
        Assert.Equal(1f, Time.timeScale);
        // About one second has passed in the reloaded race, so time ran at the normal rate.
        Assert.InRange(InGame.single.time, 0.9f, 1.1f);
        Go("PauseGame", 1);
        Go("BackGarage");
        Assert.Equal("Grage", Application.loadedLevelName);
        NoErrors();
    }

    [Fact]
    public void RaceEffectsFlashBobScrollSwapFollowSpawnAndFixUpright()
    {
        InGame g = ToRace();
        Transform star = Host.Find("Star1").transform, cam = g.followCamera.transform;
        Material crowd = Host.Find("Crowd").GetComponent<Renderer>().material;
        float low = 9, high = -9;
        for (int i = 0; i < 40; i++) { Host.Frame(); low = Mathf.Min(low, star.position.y); high = Mathf.Max(high, star.position.y); }
        // Over 40 frames the star bobs through a height range of about 0.5.
        Assert.Equal(0.5f, high - low, 1);
        // The arrow's texture offset moves forward in x.
        Assert.True(Host.Find("Arrow").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x > 0);
        Texture shown = crowd.mainTexture;
        Host.Run(0.1f);
        // The crowd swaps its texture within 0.1 seconds.
        Assert.NotSame(shown, crowd.mainTexture);
        // The sun keeps 10 across, 10 ahead and at height 50 from the camera.
        Assert.True(Near(new Vector3(cam.position.x + 10, 50, cam.position.z + 10), Host.Find("Sun").transform.position));
        // The shadow stays 0.05 above the car.
        Assert.True(Near(g.car.transform.position + new Vector3(0, 0.05f, 0), Host.Find("Shadow").transform.position));
        Renderer body = g.car.transform.Find("Body").GetComponent<Renderer>();
        // Returning to the save point hides the body and plays its sound; two seconds later the
        // body shows again.
        Do("click BackSavePoint", "wait 0.15");
        Assert.False(body.enabled);
        Assert.True(Host.Find("BackSavePoint").GetComponent<AudioSource>().isPlaying);
        Host.Run(2);
        Assert.True(body.enabled);
        Do("click WFX_Demo_Wall");
        GameObject fx = Host.Find("Explosion(Clone)");
        // The explosion is spawned 9.5 units in front of the camera.
        Assert.Equal(9.5f, cam.InverseTransformPoint(fx.transform.position).z, 2);
        Assert.NotEqual(0, fx.transform.Find("Debris").localEulerAngles.y);
        Transform board = fx.transform.Find("Billboard");
        Vector3 corner = board.rotation * board.GetComponent<ParticleSystemRenderer>().mesh.vertices[2];
        Assert.True(Near(cam.rotation * new Vector3(1, 1, 0), corner));   // the billboard faces the camera
        Light light = fx.GetComponentInChildren<Light>();
        int flips = 0;
        for (int i = 0; i < 12; i++) { bool on = light.enabled; Host.Frame(); if (on != light.enabled) flips++; }
        // Over 12 frames the explosion's light switches on or off three to five times.
        Assert.InRange(flips, 3, 5);
        Host.Run(1);
        // The explosion is removed within a second.
        Assert.Null(Host.Find("Explosion(Clone)"));
        Do("press H", "wait 0.05");
        Assert.Equal(20 * Mathf.Deg2Rad, Mathf.Abs(Body(g).angularVelocity.y), 3);   // 20 degrees a second
        Do("release H");
        // Releasing H stops the spin completely.
        Assert.Equal(Vector3.zero, Body(g).angularVelocity);
        NoErrors();
    }

    [Fact]
    public void ToolsSaveAndRestoreValuesSnapRoadPiecesAndTiltTheCar()
    {
        InGame g = ToRace();
        SmoothFollow follow = g.followCamera;
        Vector3 at = follow.transform.position;
        ObjectSaver saver = new ObjectSaver();
        saver.SaveObjectProperties(follow.gameObject);
        (follow.damping, follow.GetComponent<Camera>().fieldOfView, follow.transform.position) = (1, 30, Vector3.one);
        saver.LoadObjectProperties(follow.gameObject);
        // Loading restores the saved values, damping 5, field of view 60 and the position, over
        // the changes made after saving.
        Assert.Equal((5f, 60f), (follow.damping, follow.GetComponent<Camera>().fieldOfView));
        Assert.True(Near(at, follow.transform.position));

        RoadPointDate[] roads = Host.Find("Level1(Clone)").GetComponentsInChildren<RoadPointDate>();
        (roads[2].transform.position, roads[2].transform.eulerAngles) = (new Vector3(5, -0.5f, 140), new Vector3(0, 20, 0));
        foreach (RoadPointDate r in new[] { roads[0], roads[1] }) { r.GetNestRoad(roads); r.FixedRoad(); }
        // After snapping, piece 1's end point meets piece 2's start point, which puts piece 2 back
        // at (0, -0.5, 120) with no yaw.
        Assert.True(Near(roads[1].list[0].p1.position, roads[2].list[0].p0.position));
        Assert.True(Near(new Vector3(0, -0.5f, 120), roads[2].transform.position));
        Assert.Equal(0, roads[2].transform.eulerAngles.y, 2);

        Tilt tilt = g.car.tiltR.gameObject.AddComponent<Tilt>();
        Do("roll 45");
        // StartTilt with a 45 roll parents the car to the Tilt object on tiltR.
        tilt.StartTilt(Vector3.zero, 0.5f);
        Assert.Same(tilt.transform, g.car.transform.parent);
        float z = g.car.transform.position.z;
        Host.Run(0.5f);
        // After 0.5 seconds the tilt has turned to 50 degrees about z and carried the car 11 to 14
        // units forward, with its body kinematic.
        Assert.Equal(50, tilt.transform.eulerAngles.z, 0);
        Assert.InRange(g.car.transform.position.z - z, 11, 14);
        Assert.True(Body(g).isKinematic);
        // StopTilt reverses the parenting, so the tilt object now hangs under the car, and the
        // body is dynamic again.
        tilt.StopTilt();
        Assert.Null(g.car.transform.parent);
        Assert.Same(g.car.transform, tilt.transform.parent);
        Assert.False(Body(g).isKinematic);
        (Vector3 pivot, Quaternion tipped) = (tilt.transform.localPosition, tilt.transform.localRotation);
        Host.Run(0.2f);
        Assert.Equal((pivot, tipped), (tilt.transform.localPosition, tilt.transform.localRotation));   // no more shaking
        NoErrors();
    }
}
