/*
 * Exercises the game's rules through its own scenes and calls, using helpers inherited from Game
 * to click buttons (Go), send scripted input (Do), advance time (Host.Run) and fetch components
 * (Get). Most tests first change saved records through Level or Main.GetGameDate, then enter a
 * scene so it loads the edited values. ToRace and Finish hold the shared paths into and out of a
 * race, and Race reads the live race controller. Every test ends with NoErrors, so anything logged
 * as an error during the run also fails it.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on, related cases grouped, driven in the
/// Player's scenes through its commands or the game's own calls.
/// </summary>
public class RuleTests : Game
{
    /// <summary>
    /// Evaluated on each access, so after ResetGame or a scene reload it returns whatever
    /// InGame.single now holds, not a stale controller.
    /// </summary>
    static InGame Race => InGame.single;

    /// <summary>
    /// Builds the record key from the number, so Level(3) reads "level3"; tests write to these
    /// records before the scenes that show them load.
    /// </summary>
    static GDELevelDataData Level(int n) => Data<GDELevelDataData>("level" + n);

    /// <summary>Joins the n-th playable card of the level select (0 = level 1) and starts its race in car1.</summary>
    static void ToRace(int card = 0)
    {
        ToLevelSelect();
        // Buttons past the first are named "Join " plus the index, so ToRace(1) clicks "Join 1".
        // Which level that is depends on which cards are playable: it is level 2 when only level 2
        // is newly unlocked, and level 3 once level 3 is unlocked.
        Go(card == 0 ? "Join" : "Join " + card);
        Go("StartGame");
        Go("StartGame");
        Assert.Equal("Game", Application.loadedLevelName);
    }

    /// <summary>The car reaches the finish door; the results run to the medal.</summary>
    static void Finish()
    {
        Assert.Equal("ok", Do("hit FinishDoor"));
        // Six seconds lets the results screen play out to its medal before a test reads the
        // GameOver object.
        Host.Run(6);
    }

    [Fact]
    public void Buying_ChecksTheMedalTypeBeforeTheCoins_AndEachDialogReplacesTheLast()
    {
        ToGarage();
        Go("Tab1", 1);
        // The medal check fails first, and this dialog shows its yes button scaled to zero,
        // leaving only ok.
        Go("OnItemBuy 1", 1);                       // engine3 needs 1 gold medal, and 90 coins
        Assert.Equal("You need 1 gold medals to buy this part.", TextOf("Info"));
        Assert.Equal(Vector3.zero, Get<InfoWindowsCtrl>("Dialog(Clone)").yes.transform.localScale);
        Main.ChangeCoin(1000);
        Go("Right", 1);
        Go("Right", 1);
        Go("OnBuyCar", 1);                          // car3 needs 2 silver medals
        Assert.Equal("You need 2 silver medals to buy this car.", TextOf("Info"));
        // No second dialog clone exists, so the car dialog replaced the part dialog rather than
        // stacking on it.
        Assert.Null(Host.Find("Dialog(Clone)", 1));
        Go("ok", 1);
        Assert.Null(Host.Find("Dialog(Clone)"));
        // Dismissing the refusal spends nothing: the 1000 coins added above are intact.
        Assert.Equal(1000, Main.coins);
        Level(1).nowMedal = 2;
        Level(2).nowMedal = 2;
        // LoadMedal recounts after the two records change; a medal value of 2 on two levels meets
        // car3's silver need, so the next refusal is about coins.
        Main.LoadMedal();
        Main.ChangeCoin(-1000);
        Go("OnBuyCar", 1);
        Assert.Equal("Not enough coins. Go to the shop?", TextOf("Info"));
        Go("OnYes");
        Assert.Equal("Shop", Application.loadedLevelName);
        Assert.False(Data<GDECarDataData>("car3").isunlock);
        NoErrors();
    }

    [Fact]
    public void Stats_AreClampedTo20To100_InTheGarageBarsAndTheCar()
    {
        // Writes out-of-range stats straight into the game data before the garage loads it: speed
        // 200 and stability -100.
        var car1 = (Dictionary<string, object>)Main.GetGameDate()["car1"];
        car1["speed"] = 200;
        car1["stabilize"] = -100;
        Garage g = ToGarage();
        // The bar width is the clamped stat over 100 times 190, so speed 200 clamps to 100 and
        // gives the full 190.
        Assert.Equal(new Vector2(100 / 100f * 190, 20), g.speed.bar.sizeDelta);
        Assert.Equal(new Vector2(20 / 100f * 190, 20), g.stable.bar.sizeDelta);
        // Nitro was not changed and stays at 40, showing that values inside the range pass through
        // as they are.
        Assert.Equal(new Vector2(40 / 100f * 190, 20), g.nos.bar.sizeDelta);
        // The car uses the clamped speed too: 100 / 5 + 25 = 45.
        Assert.Equal(100 / 5 + 25, g.nowCar.GetComponent<VehicleController>().MaxHorizontalVelocity);
        // Stability -100 clamps to 20, so balanceHard is 0.1 + 20 / 1000 = 0.12.
        Assert.Equal(0.1f + 20 / 1000f, g.nowCar.GetComponent<CarInput>().balanceHard, 5);
        NoErrors();
    }

    [Fact]
    public void AttributeBar_PreviewGrowsGreenAboveAndShrinksRedBelow()
    {
        Garage g = ToGarage();
        Go("Tab1", 1);
        Go("OnItemChoose 2", 1);                    // engine3 on car1: speed 45 -> 75, stability 45 -> 40
        // The bar keeps the current value and bar2 previews the chosen part; for a gain, bar2 is
        // the longer one and is tinted green.
        Assert.Equal(new Vector2(45 / 100f * 190, 20), g.speed.bar.sizeDelta);
        Assert.Equal(new Vector2(75 / 100f * 190, 20), g.speed.bar2.sizeDelta);
        Assert.Equal(new Color(53 / 255f, 1, 0), g.speed.effect2.vertex1);
        // For a loss the roles swap: bar drops to the new 40 and bar2 keeps the old 45 behind it,
        // tinted red.
        Assert.Equal(new Vector2(40 / 100f * 190, 20), g.stable.bar.sizeDelta);
        Assert.Equal(new Vector2(45 / 100f * 190, 20), g.stable.bar2.sizeDelta);
        Assert.Equal(new Color(234 / 255f, 9 / 255f, 9 / 255f), g.stable.effect2.vertex2);
        List<UIVertex> verts = g.speed.effect.GetComponent<Graphic>().vertices;    // as the canvas built them: bottom, top
        Assert.Equal((Color32)new Color(18 / 255f, 215 / 255f, 239 / 255f), verts[0].color);
        Assert.Equal((Color32)new Color(9 / 255f, 96 / 255f, 234 / 255f), verts[1].color);
        Go("Right", 1);
        // Turning to another car clears the preview by giving bar2 zero width.
        Assert.Equal(new Vector2(0, 20), g.speed.bar2.sizeDelta);
        NoErrors();
    }

    [Fact]
    public void LevelCard_ShowsBestOrRequirement_AndTheModeByLanguage()
    {
        Level(1).score = 500;
        Level(1).nowMedal = 2;
        Level(3).isUnlock = true;
        ToLevelSelect();
        LevelBar l1 = Get<LevelBar>("level1"), l2 = Get<LevelBar>("level2"), l3 = Get<LevelBar>("level3"), l4 = Get<LevelBar>("level4");
        // Level 1 has a score, so its card shows the best score and its medal sprite, chosen by
        // the stored medal value 2.
        Assert.Equal("Best Score:500", l1.score.text);
        Assert.True(l1.medal.enabled);
        Assert.Same(l1.medals[2], l1.medal.sprite);
        Assert.True(l3.unlockPart.activeSelf);
        // Level 3 is unlocked but has no medal yet, so its medal image is hidden.
        Assert.False(l3.medal.enabled);
        Assert.True(l2.lockPart.activeSelf);
        Assert.False(l2.unlockPart.activeSelf);
        Assert.Equal("Level 2", l2.title.text);
        // A locked card shows its requirement instead, with the needed count in the text and the
        // medal kind as the sprite.
        Assert.Equal("Require  1", l2.needMadalinfo.text);
        Assert.Same(l2.medals[1], l2.needMedal.sprite);
        Assert.Same(l4.medals[2], l4.needMedal.sprite);
        Assert.Equal("STUNTS Time Trial", l2.target.text);
        Assert.Equal("DESTROYING MODE", l3.target.text);
        LanguageCtrl.nowLanguage = "Cn";
        // LoadData redraws the card at once in the new language; it does not wait for a scene
        // reload.
        l2.LoadData(Level(6), 6);
        Assert.Equal("第6关", l2.title.text);
        Assert.Equal("需要  2", l2.needMadalinfo.text);
        Assert.Same(l2.medals[3], l2.needMedal.sprite);
        Assert.Equal("限时特技", l2.target.text);
        NoErrors();
    }

    [Fact]
    public void Arrows_HideAtTheEndsOfTheLevelAndCarPages()
    {
        ToLevelSelect();
        Assert.Null(Host.Find("Left"));
        Assert.NotNull(Host.Find("Right"));
        Go("Right", 0.5f);
        Assert.Null(Host.Find("Right"));
        // The click is accepted as input but has no effect, since the page turned less than a
        // second ago.
        Assert.Equal("ok", Do("click Left"));       // ignored within a second of the turn
        Assert.Equal("Page:2/2", TextOf("PageText"));
        Host.Run(1);
        Go("Left", 0.5f);
        Assert.Equal("Page:1/2", TextOf("PageText"));
        Assert.Null(Host.Find("Left"));
        Go("Join");
        // Join opens the car pages, which start on page 1 with Left hidden as well.
        Assert.Null(Host.Find("Left"));
        for (int i = 0; i < 3; i++) Go("Right", 0.5f);
        // Car pages write their counter without the "Page:" prefix that the level pages use.
        Assert.Equal("4/4", TextOf("PageText"));
        Assert.Null(Host.Find("Right"));
        Assert.NotNull(Host.Find("Left"));
        NoErrors();
    }

    [Fact]
    public void LevelPages_ShowALastPageOfFewerThanFourCards()
    {
        // Removing two level entries leaves a second page that holds fewer than four cards.
        foreach (string key in new[] { "level7", "level8" }) Main.GetGameDate().Remove(key);
        ToLevelSelect();
        Assert.Equal("Page:1/2", TextOf("PageText"));
        Go("Right", 1.5f);
        // A short last page lays out its own cards, and cards of the previous page are gone until
        // the player turns back.
        Assert.Equal(new Vector2(-150, 0), Host.Find("level6").GetComponent<RectTransform>().anchoredPosition);
        Assert.Null(Host.Find("level4"));
        Go("Left", 1.5f);
        Assert.NotNull(Host.Find("level4"));
        NoErrors();
    }

    [Fact]
    public void GetText_GivesTheLanguagesText_OrTheKeyInAnUnknownLanguageOrWithoutARecord()
    {
        LanguageCtrl texts = LanguageCtrl.Sington();
        Assert.Equal("Play", texts.GetText("t_Play"));
        // A key that has no record comes back unchanged.
        Assert.Equal("t_NoSuchText", texts.GetText("t_NoSuchText"));
        LanguageCtrl.nowLanguage = "Cn";
        Assert.Equal("开始", texts.GetText("t_Play"));
        LanguageCtrl.nowLanguage = "Fr";
        // A language with no column also returns the key itself.
        Assert.Equal("t_Play", texts.GetText("t_Play"));
        NoErrors();
    }

    [Fact]
    public void SoundSwitches_AreReadBackOnANewStart()
    {
        Go("En");
        Go("Setting", 1);
        Go("music", 0.1f);
        Go("sound", 0.1f);
        // Clearing the sound singleton and stopping all audio makes the reload of Cover behave
        // like a fresh start, so the switches can only come from what was saved.
        LANVOZASound.single = null;
        AudioController.StopAll();
        Host.LoadScene("Cover");
        Host.Run(1);
        Cover cover = Get<Cover>("Cover");
        Assert.False(cover.music.isOn);
        Assert.False(cover.sound.isOn);
        Assert.False(AudioController.IsPlaying("Bg"));
        // With sound off, Play2DSound returns null instead of playing.
        Assert.Null(LANVOZASound.Single().Play2DSound("Buy"));
        Go("Setting", 1);
        Go("music", 0.1f);
        Assert.True(AudioController.IsPlaying("Bg"));
        // Turning music back on both restarts the background track and stores the switch as the
        // string "True".
        Assert.Equal("True", PlayerPrefs.GetString("isMuiscOn"));
        NoErrors();
    }

    [Fact]
    public void Tutorial_SavesNoResult_AndAfterItPlayGoesToTheLevelSelect()
    {
        Go("En");
        Go("Play");
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Finish();
        GameOver over = Get<GameOver>("GameOver");
        // The results still award a medal sprite, yet the level 1 record and the level 2 lock stay
        // as they were.
        Assert.Same(over.medalsImage[1], over.medal.sprite);
        Assert.Equal(0, Level(1).nowMedal);
        Assert.False(Level(2).isUnlock);
        Go("NextLevel");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Assert.Equal("car1", Main.nowCar);
        Go("Back");
        Go("Play");
        // Once the tutorial has been played, Play skips it and opens the level select.
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        NoErrors();
    }

    [Fact]
    public void StuntLanding_EarlyFlipCrashesToTheSavePoint_EarlySpinStillScores()
    {
        ToRace();
        Transform car = Race.car.transform;
        Vector3 save = Host.Find("SavePoint1").transform.Find("Point").position;
        Do("hit SavePoint1");
        Do("air", "press 3", "release 3", "land", "wait 0.1");               // left spin landed at once
        // A spin landed at once still counts: 80 points and one stunt.
        Assert.Equal(80, Race.score);
        Assert.Equal(1, Race.stuntPoint);
        Assert.NotEqual("Stunt Failure", TextOf("BigInfo"));
        Do("air", "press 1", "release 1", "wait 0.1", "land", "wait 0.1");   // front flip, before half its time
        Assert.Equal("Stunt Failure", TextOf("BigInfo"));
        Assert.Equal(80, Race.score);
        // The crash does not move the car at once; the reset to the save point's Point child comes
        // within the next three seconds.
        Assert.NotEqual(save, car.position);
        Host.Run(3);
        Assert.Equal(save, car.position);
        NoErrors();
    }

    [Fact]
    public void OutOfBounds_ResetsOnce_AndNotAgainUntil3SecondsAfterTheReset()
    {
        ToRace();
        Transform car = Race.car.transform;
        Vector3 save = Host.Find("SavePoint1").transform.Find("Point").position, road = new Vector3(0, 0.5f, 30);
        Do("hit SavePoint1", "hit OutSide");
        Assert.Equal("OutSide", TextOf("BigInfo"));
        // The second entry half a second after the first starts no second reset; the single reset
        // lands within 1.1 seconds of the first hit.
        Do("wait 0.5", "leave OutSide", "hit OutSide", "wait 0.6");
        Assert.Equal(save, car.position);
        car.position = road;
        Do("wait 1", "hit OutSide", "wait 1.2");
        // This hit falls inside 3 seconds of the reset, so it is ignored and the car stays where
        // the test placed it.
        Assert.Equal(road, car.position);
        Do("wait 1", "hit OutSide", "wait 1.1");
        // This hit comes 2.2 seconds after the previous one, outside the 3-second window, so it
        // resets the car.
        Assert.Equal(save, car.position);
        NoErrors();
    }

    [Fact]
    public void TimedMode_CountsDownToTimeUp_AndReportsItsTimeTargetMet()
    {
        Level(2).isUnlock = true;
        ToRace(1);
        Assert.Equal(InGame.GameMode.TimeStuntMode, Race.gameMode);
        float start = Race.time;
        Assert.InRange(start, 85, 90);
        Host.Run(30);
        Assert.InRange(Race.time, start - 30.1f, start - 29.9f);
        // Runs start + 0.5 seconds in total, half a second past zero, and the clock stops at 0
        // instead of going negative.
        Host.Run(start - 29.5f);
        Assert.Equal(0, Race.time);
        Assert.Equal(InGame.GameState.Over, Race.gameState);
        Assert.Equal("Time's up", TextOf("BigInfo"));
        Host.Run(6);
        GameOver over = Get<GameOver>("GameOver");
        // The results show the time row for this mode: list[0] is active and list[1] hidden.
        Assert.Equal("01:30:00", over.selfTextList[0].text);
        Assert.True(over.list[0].activeSelf);
        Assert.False(over.list[1].activeSelf);
        NoErrors();
    }

    [Fact]
    public void GameOver_KeepsTheRewardsAsTheResultsAppear_AndOpensEveryLevelWhoseRequirementIsMet()
    {
        Level(1).nowMedal = 3;                      // two gold medals: levels 4 (2 silver) and 6 (2 gold) are due
        Level(2).nowMedal = 3;
        Level(3).isUnlock = true;
        ToRace(1);                                  // level 3: destroying, 5 stars wanted
        Assert.Equal(3, Main.nowLevel);
        Finish();                                   // time only: 1 medal
        Assert.Equal(1, Level(3).nowMedal);
        Assert.True(Level(4).isUnlock);
        Assert.True(Level(6).isUnlock);
        Assert.False(Level(5).isUnlock);            // 3 silver
        Go("ResetGame");
        for (int i = 1; i <= 5; i++) Do("hit Star" + i);
        Do("hit FinishDoor", "wait 2.2");           // time and stars: 2 medals; left as the results appear
        // ResetGame leaves the results 2.2 seconds after the finish, yet the checks below show the
        // medal and score were already saved.
        Go("ResetGame");
        Assert.Equal(2, Level(3).nowMedal);
        Assert.Equal(250, Level(3).score);
        // Level 3's new medal value of 2 is what opens level 5.
        Assert.True(Level(5).isUnlock);
        Assert.False(Level(7).isUnlock);            // 3 gold
        Finish();
        GameOver over = Get<GameOver>("GameOver");
        Assert.Same(over.medalsImage[1], over.medal.sprite);
        // A weaker third run shows medal sprite 1, but the saved medal and score keep the better
        // earlier result.
        Assert.Equal(2, Level(3).nowMedal);
        Assert.Equal(250, Level(3).score);
        Assert.Equal(25, Main.coins);
        NoErrors();
    }

    [Fact]
    public void Shop_CreditsOnlyAPaidPurchaseThatItsBuyButtonStarted_Once()
    {
        ToLevelSelect();
        Go("Shop");
        Go("Buy1", 0.5f);                           // unpaid
        Unibiller.paidForTest = true;
        // A purchase started outside the shop's buy button credits nothing, even though it is
        // paid.
        Unibiller.initiatePurchase("vgdpack1");
        Assert.Equal(0, Main.coins);
        Go("Buy2", 0.5f);
        Assert.Equal(4000, Main.coins);
        // Repeating the same paid purchase does not credit again, and the saved "Coin" value
        // matches the 4000 in memory.
        Unibiller.initiatePurchase("vgdpack2");
        Assert.Equal(4000, Main.coins);
        Assert.Equal(4000, PlayerPrefs.GetInt("Coin"));
        NoErrors();
    }

    [Fact]
    public void Drift_ScoresByItsTime_UnlessItHitAWall()
    {
        ToRace();
        Do("press W", "press F", "release F");
        Assert.True(Race.IsDrifting());
        // Hitting the wall ends the drift and discards its points.
        Do("wait 0.2", "hit Wall", "wait 0.1");
        Assert.False(Race.IsDrifting());
        Assert.Equal(0, Race.score);
        Do("press F", "release F", "wait 0.2");
        Assert.True(Race.IsDrifting());
        Do("wait 3");
        Assert.False(Race.IsDrifting());
        // A drift that runs out by itself is scored by its length, and this one lands between 200
        // and 3000.
        Assert.InRange(Race.score, 200, 3000);
        NoErrors();
    }

    [Fact]
    public void PhoneControls_ButtonsEaseTheSteeringAndBack_AndInTiltModeTheTiltOverridesThem()
    {
        Player.Start(phone: true);
        ToRace();
        VehicleController car = Race.car.GetVehicleController();
        Do("press D", "click OnThrottleDown", "wait 0.5");
        Assert.Equal(-1, car.throttle);
        // In phone mode the keyboard D press is ignored; only the on-screen buttons steer.
        Assert.Equal(0, car.steering);              // no keyboard on a phone
        Do("click OnUpDown", "wait 0.1");
        // After 0.1 seconds at 3 per second the steering is near 0.3; after 0.4 seconds more it
        // has reached and held 1.
        Assert.InRange(car.steering, 0.1f, 0.5f);   // 3 a second toward the button's target
        Do("wait 0.4");
        Assert.Equal(1, car.steering);
        Do("click OnUpUp", "wait 0.5");
        Assert.Equal(0, car.steering);
        Do("click PauseGame", "wait 1", "click Right", "click ContinueGame", "click OnDownDown", "tilt 0.25", "wait 0.5");
        // Right on the pause menu switches the control type to 1, tilt, and then the tilt decides
        // the steering even while OnDownDown is held.
        Assert.Equal(1, Main.ctrlType);
        Assert.Equal(0.5f, car.steering, 3);
        NoErrors();
    }

    [Fact]
    public void Nitro_StaysWithinTheTank_AndAnItemWithoutInfoOnlySounds()
    {
        ToRace();
        CarInput car = Race.car;
        RectTransform bar = Get<NosBar>("NosBar").valueBar.rectTransform;
        car.ChangeNosNos(100);
        Assert.Equal(car.maxNos, car.nowNos);
        Host.Run(1);
        // After a second the bar has grown to 274, the full tank.
        Assert.Equal(274, bar.sizeDelta.x, 3);
        car.ChangeNosNos(-100);
        Assert.Equal(0, car.nowNos);
        Do("press B");
        Assert.False(car.GetVehicleController().boost);
        // With an empty tank, B does not start the boost and the bar drops to zero.
        Assert.Equal(0, bar.sizeDelta.x);
        // Without an item name the call only plays the Destroy sound; score, destroy count and
        // nitro are untouched.
        Race.DestroyItem(30, 2, 1, "");
        Assert.True(AudioController.IsPlaying("Destroy"));
        Assert.Equal(0, Race.score);
        Assert.Equal(0, Race.destoryPoint);
        Assert.Equal(0, car.nowNos);
        Race.DestroyItem(30, 2, 1, "Plate");
        Assert.Equal(30, Race.score);
        Assert.Equal(1, Race.destoryPoint);
        // With a name, the same call adds 30 points, one to the destroy count and 2 nitro.
        Assert.Equal(2, car.nowNos);
        NoErrors();
    }

    [Fact]
    public void Nitro_BoostsACarModelWithoutANosEffect()
    {
        // Removes the NosEffect child from the loaded car1 prefab before the race spawns it, so
        // the car is built without the effect.
        Object.DestroyImmediate(Resources.Load<GameObject>("Car/car1").transform.Find("NosEffect").gameObject);
        ToRace();
        Do("press B", "wait 0.5");
        Assert.True(Race.car.GetVehicleController().boost);
        Do("release B");
        Assert.False(Race.car.GetVehicleController().boost);
        NoErrors();
    }
}
