/*
 * Drives the menus, garage and shop through Player commands and checks the loaded scene, shown
 * texts, saved PlayerPrefs and game data records after each step. Go clicks an object and then
 * advances the host clock, three seconds by default so a scene fade can finish, or less where a
 * click only opens or changes a panel. Every test ends with NoErrors, which fails if the host
 * logged any error during the run.
 */
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus, the garage and the shop, driven as the Player drives them.</summary>
public class MenuJobTests : Game
{
    [Fact]
    public void LanguageChoiceFadesToCoverInThatLanguage()
    {
        Assert.Equal("LanguageChoose", Application.loadedLevelName);
        Go("Cn");
        Assert.Equal("Cover", Application.loadedLevelName);
        Assert.Equal("Cn", LanguageCtrl.nowLanguage);
        // The second check rules out the raw key t_Play, so the label must hold translated text.
        Assert.Equal(LanguageCtrl.Sington().GetText("t_Play"), TextOf("Label"));
        Assert.NotEqual("t_Play", TextOf("Label"));
        NoErrors();
    }

    [Fact]
    public void CoverSwitchesSettingsAndFirstPlayGoesToTutorial()
    {
        Go("En");
        Assert.True(AudioController.IsPlaying("Bg"));
        // Host.Find returns only active objects, so the music switch is hidden until Setting opens
        // the panel.
        Assert.Null(Host.Find("music"));
        Go("Setting", 1);
        Go("music", 0.1f);
        Assert.False(AudioController.IsPlaying("Bg"));
        // The switches save their state as the strings "True"/"False" under these keys, spelled as
        // they stand.
        Assert.Equal("False", PlayerPrefs.GetString("isMuiscOn"));
        Go("sound", 0.1f);
        Assert.Equal("False", PlayerPrefs.GetString("isSoundOn"));
        Go("CloseSetting", 1);
        Assert.Null(Host.Find("music"));
        Go("Play");
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Equal("car5", Main.nowCar);
        // IsFrist was never set, so GetInt falls back to the default 1; after the tutorial starts
        // it is saved as 0, which ToLevelSelect relies on.
        Assert.Equal(0, PlayerPrefs.GetInt("IsFrist", 1));
        NoErrors();
    }

    [Fact]
    public void LevelSelectShowsCardsTurnsPagesAndJoins()
    {
        PlayerPrefs.SetInt("IsFrist", 0);
        Go("En");
        Go("Play", 1.5f);                           // "Loading..." before the cards: no arrow yet
        Assert.NotNull(Host.Find("Loading"));
        // Do returns this text when the clicked object cannot be found, which shows the arrow is
        // absent while loading.
        Assert.Equal("no such object: Left", Do("click Left"));
        Host.Run(3.5f);
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        // A page holds four cards: page 1 shows level1 to level4, and level5 appears only after
        // turning the page.
        Assert.NotNull(Host.Find("level4"));
        Assert.Null(Host.Find("level5"));
        Assert.True(Host.Find("level1").transform.Find("UnlockPart").gameObject.activeSelf);
        Assert.True(Host.Find("level2").transform.Find("LockPart").gameObject.activeSelf);
        Assert.Equal("Page:1/2", TextOf("PageText"));
        Go("Right", 1.5f);
        Assert.Null(Host.Find("level1"));
        Assert.NotNull(Host.Find("level8"));
        // Page 2 shows level5 to level8, and level5 takes the leftmost slot at x = -450.
        Assert.Equal(new Vector2(-450, 0), Host.Find("level5").GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal("Page:2/2", TextOf("PageText"));
        Go("Left", 1.5f);
        Go("Join");
        Assert.Equal("Grage", Application.loadedLevelName);
        Assert.Equal("Level1", Main.levelName);
        Assert.Equal("Game", Main.sceneName);
        NoErrors();
    }

    [Fact]
    public void GarageBrowsesCarsWithStatsAndPrices()
    {
        Garage g = ToGarage();
        Assert.Equal("1/4", TextOf("PageText"));
        Assert.Equal("Rover", TextOf("CarName"));
        // The carpaint panel lists one item fewer than three.
        Assert.Equal(3, g.updatePanel.carpaint.itemList.Count + 1);
        // A stat bar is 190 wide at 100, so car1's speed of 45 gives 45/100 × 190 = 85.5 by 20.
        Assert.Equal(new Vector2(45 / 100f * 190, 20), g.speed.bar.sizeDelta);
        Go("Right", 1);
        Assert.Equal("2/4", TextOf("PageText"));
        Assert.Equal("car2", Main.nowCar);
        Assert.Equal("60", TextOf("Price"));
        // car2 is locked and costs 60, so StartGame stays hidden until it is bought.
        Assert.Null(Host.Find("StartGame"));
        Assert.Equal(Color.black, g.nowCar.GetComponent<CarInput>().bodyMaterial.GetColor("_Color"));
        NoErrors();
    }

    [Fact]
    public void GaragePartsPreviewEquipAndStayOnTheCar()
    {
        // Unlocks tyre2 in the loaded data before the garage builds its lists, so it can be
        // equipped without buying.
        Data<GDECarPartsData>("tyre2").isunlock = true;
        Garage g = ToGarage();
        Go("Tab3", 1);
        Assert.Same(g.updatePanel.tyre.gameObject, g.updatePanel.panels[3]);
        Assert.True(g.updatePanel.tyre.gameObject.activeSelf);
        // With no index the first item, tyre1, is chosen; "OnItemChoose 1" picks the second, and
        // bar2 previews its speed of 50 as 95 wide.
        Go("OnItemChoose", 1);
        Assert.Equal("tyre1", g.updatePanel.tyre.nowChooseItem.data.Key);
        Go("OnItemChoose 1", 1);
        Assert.Equal(new Vector2(50 / 100f * 190, 20), g.speed.bar2.sizeDelta);
        Go("OnItemEquip", 1);
        Assert.Equal("tyre2", g.carDatas[0].nowTyre.Key);
        Assert.Equal("tyre2", g.updatePanel.tyre.nowEquipedItem.data.Key);
        // Leaving and rejoining rebuilds the garage from data, so the checks below prove the
        // equipped tyre persisted and was applied to the car's wheel texture.
        Go("Back");
        Host.Run(2);
        Go("Join");
        g = Get<Garage>("Garage");
        Assert.Equal("tyre2", g.carDatas[0].nowTyre.Key);
        Assert.Equal("tyre2", g.updatePanel.tyre.nowEquipedItem.data.Key);
        Assert.Equal("Tyre/tyre2", Host.Find("car1(Clone)").GetComponent<CarInput>().wheelMaterial.mainTexture.name);
        NoErrors();
    }

    [Fact]
    public void BuyingAPartAndACarTakesCoinsAndStays()
    {
        Garage g = ToGarage();
        Main.ChangeCoin(100);
        Go("Tab3", 1);
        Go("OnItemBuy", 1);
        // 100 - 30 leaves 70, which must appear both in Main and in the Coin pref.
        Assert.Equal("Buy this part for 30 coins?", TextOf("Info"));
        Go("OnYes", 1);
        Assert.Null(Host.Find("Dialog(Clone)"));
        Assert.Equal(70, Main.coins);
        Assert.Equal(70, PlayerPrefs.GetInt("Coin"));
        Assert.Equal("tyre2", g.carDatas[0].nowTyre.Key);
        Go("Right", 1);
        Go("OnBuyCar", 1);
        Go("OnYes", 1);
        // Buying car2 costs 60, so 70 - 60 leaves 10, and StartGame appears for the now unlocked
        // car.
        Assert.Equal(10, Main.coins);
        Assert.NotNull(Host.Find("StartGame"));
        Go("Back");
        Host.Run(2);
        Go("Join");
        // On return the garage opens on car2's page, the one last shown.
        Assert.Equal("2/4", TextOf("PageText"));
        Assert.True(Get<Garage>("Garage").carDatas[1].isunlock);
        Assert.NotNull(Host.Find("StartGame"));
        NoErrors();
    }

    [Fact]
    public void ModeShowsTheLevelsModeAndLoadingStartsTheRace()
    {
        ToGarage();
        Go("StartGame");
        Assert.Equal("Mode", Application.loadedLevelName);
        Assert.NotNull(Host.Find("StuntsMode"));
        Assert.Null(Host.Find("DestroyingMode"));
        Go("Back");
        Assert.Equal("Grage", Application.loadedLevelName);
        // The first StartGame leaves the garage for Mode, and the second leaves Mode for Game.
        Go("StartGame");
        Go("StartGame");
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal("car1", InGame.single.car.carName);
        NoErrors();
    }

    [Fact]
    public void ShopShowsPacksAnswersUnpaidAndGoesBack()
    {
        ToLevelSelect();
        Go("Shop");
        Assert.Equal("Shop", Application.loadedLevelName);
        Assert.Equal("$0.99", TextOf("Price"));
        Assert.Equal("2000", TextOf("Coins"));
        // Unibiller.paidForTest is reset to false for each test, so the purchase pays nothing and
        // coins stay at 0.
        Go("Buy1", 0.5f);
        Assert.Equal(0, Main.coins);
        Go("Back");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        NoErrors();
    }

    [Fact]
    public void CoinsAreSavedOnEachChangeAndShownInTheCoinBar()
    {
        ToLevelSelect();
        Main.ChangeCoin(250);
        Assert.Equal(250, PlayerPrefs.GetInt("Coin"));
        // ChangeCoin saves the pref immediately, but the coin bar text refreshes only on the next
        // frame.
        Host.Frame();
        Assert.Equal("250", TextOf("Coins"));
        // The medal counts checked below follow from these two nowMedal values, set before Join
        // builds the garage.
        Data<GDELevelDataData>("level1").nowMedal = 3;
        Data<GDELevelDataData>("level2").nowMedal = 1;
        Go("Join");
        Assert.Equal("x1", TextOf("Medal1st"));
        Assert.Equal("x1", TextOf("Medal2st"));
        Assert.Equal("x2", TextOf("Medal3st"));
        Assert.Equal("250", TextOf("Coins"));
        NoErrors();
    }
}
