using System.Linq;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the Player afresh for each test: a new world with the scenes built as the Player builds
/// them, the game's own statics back to a first run, and LanguageChoose loaded.
/// </summary>
public abstract class Game
{
    protected Game()
    {
        LANVOZASound.single = null;
        LanguageCtrl.nowLanguage = "En";
        ChangeScene.lastSceneName = string.Empty;
        AudioController.StopAll();
        Unibiller.paidForTest = false;
        Player.Start();
    }

    /// <summary>Runs Player commands in order and returns the last output.</summary>
    protected static string Do(params string[] commands)
    {
        string last = null;
        foreach (string c in commands) last = Player.Command(c);
        return last;
    }

    protected static T Get<T>(string name, int n = 0) where T : Component
    {
        GameObject go = Host.Find(name, n);
        Assert.True(go != null, "no active object " + name);
        return go.GetComponent<T>();
    }

    protected static string TextOf(string name, int n = 0) => Get<Text>(name, n).text;

    protected static Main Main => global::Main.Sington();

    /// <summary>From LanguageChoose to the scene that a click leads to, waiting out the fade.</summary>
    protected static void Go(string click, float seconds = 3) { Assert.Equal("ok", Do("click " + click)); Host.Run(seconds); }

    /// <summary>A player who has seen the tutorial: Play leads to the level select.</summary>
    protected static void ToLevelSelect()
    {
        PlayerPrefs.SetInt("IsFrist", 0);
        Go("En");
        Go("Play");
        Host.Run(2);
    }

    /// <summary>Joins level 1 from the level select and arrives in the garage on car1.</summary>
    protected static Garage ToGarage()
    {
        ToLevelSelect();
        Go("Join");
        return Get<Garage>("Garage");
    }

    /// <summary>A data record as the game loads it.</summary>
    protected static T Data<T>(string key) where T : class, IGDEData, new()
    {
        T data;
        Assert.True(Main.GetGameDate().TryGetCustom(key, out data), "no record " + key);
        return data;
    }

    protected static void NoErrors() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors.Take(5)));
}
