/*
 * Activates the mode panel that matches the current level's type, one of four fixed values. It
 * moves to the loading or garage scene on request.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
public class ModeShow : MonoBehaviour {
    public GameObject[] mode;
    void Start()
    {
        // A type that matches none of the four activates no panel.
        if (Main.Sington().level.levelType == "路段特技")
            mode[0].SetActive(true);
        if (Main.Sington().level.levelType == "限时特技")
            mode[1].SetActive(true);
        if (Main.Sington().level.levelType == "路段破坏")
            mode[2].SetActive(true);
        if (Main.Sington().level.levelType == "限时破坏")
            mode[3].SetActive(true);

    }
    public void StartGame()
    {
        ChangeScene.StartChange("Loading", 2f);
    }

    public void Back()
    {
        ChangeScene.StartChange("Grage", 2f);
    }
}
