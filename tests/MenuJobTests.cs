using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1-7, 15 and 16: the menus, the garage and the shop, driven as the Player drives them.</summary>
public class MenuJobTests : Game
{
    [Fact]
    public void Job01_LanguageChoiceFadesToCoverInThatLanguage()
    {
        Assert.Equal("LanguageChoose", Application.loadedLevelName);
        Go("Cn");
        Assert.Equal("Cover", Application.loadedLevelName);
        Assert.Equal("Cn", LanguageCtrl.nowLanguage);
        Assert.Equal(LanguageCtrl.Sington().GetText("t_Play"), TextOf("Label"));
        Assert.NotEqual("t_Play", TextOf("Label"));
        NoErrors();
    }

    [Fact]
    public void Job02_CoverSwitchesSettingsAndFirstPlayGoesToTutorial()
    {
        Go("En");
        Assert.True(AudioController.IsPlaying("Bg"));
        Assert.Null(Host.Find("music"));
        Go("Setting", 1);
        Go("music", 0.1f);
        Assert.False(AudioController.IsPlaying("Bg"));
        Assert.Equal("False", PlayerPrefs.GetString("isMuiscOn"));
        Go("sound", 0.1f);
        Assert.Equal("False", PlayerPrefs.GetString("isSoundOn"));
        Go("CloseSetting", 1);
        Assert.Null(Host.Find("music"));
        Go("Play");
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Equal("car5", Main.nowCar);
        Assert.Equal(0, PlayerPrefs.GetInt("IsFrist", 1));
        NoErrors();
    }

    [Fact]
    public void Job03_LevelSelectShowsCardsTurnsPagesAndJoins()
    {
        ToLevelSelect();
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Assert.NotNull(Host.Find("level4"));
        Assert.Null(Host.Find("level5"));
        Assert.True(Host.Find("level1").transform.Find("UnlockPart").gameObject.activeSelf);
        Assert.True(Host.Find("level2").transform.Find("LockPart").gameObject.activeSelf);
        Assert.Equal("Page:1/2", TextOf("PageText"));
        Go("Right", 1.5f);
        Assert.Null(Host.Find("level1"));
        Assert.NotNull(Host.Find("level8"));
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
    public void Job04_GarageBrowsesCarsWithStatsAndPrices()
    {
        Garage g = ToGarage();
        Assert.Equal("1/4", TextOf("PageText"));
        Assert.Equal("Rover", TextOf("CarName"));
        Assert.Equal(3, g.updatePanel.carpaint.itemList.Count + 1);
        Assert.Equal(new Vector2(45 / 100f * 190, 20), g.speed.bar.sizeDelta);
        Go("Right", 1);
        Assert.Equal("2/4", TextOf("PageText"));
        Assert.Equal("car2", Main.nowCar);
        Assert.Equal("500", TextOf("Price"));
        Assert.Null(Host.Find("StartGame"));
        Assert.Equal(Color.black, g.nowCar.GetComponent<CarInput>().bodyMaterial.GetColor("_Color"));
        NoErrors();
    }
}
