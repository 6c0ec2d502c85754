/*
 * Fills a results board from saveTime, saveStar and saveOther. Once isStart is set, Update copies
 * these values into the first three self texts every frame. Yes plays a tick whose pitch rises
 * with each call, Over calls ShowMedal and stops the score loop sound, and Break swaps the board's
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public partial class GameOver : MonoBehaviour
{
    public Sprite breakImage;
    public Sprite otherImage;
    public Sprite[] medalsImage;

    /// <summary>
    /// Raised by 0.1 after each Yes, so successive ticks play at pitch 1.0, 1.1, 1.2 and so on.
    /// </summary>
    float nowPitch = 1f;

    public Image Scoreboard;
    public Image other;
    public Image medal;

    public Transform carParent;

    public GameObject[] list;
    public Text[] selfTextList;
    public Text[] targetTextList;

    public Transform[] yess;

    public Text score;
    public Text coin;

    public float saveTime = 0;
    public int saveStar = 0;
    public int saveOther = 0;

    bool isStart = false;
    void Start()
    {
    }
    
    void Yes()
    {
        LANVOZASound.Single().Play2DSound("ToNeedTarget", 1f,nowPitch, 0f, 0f);
        nowPitch += 0.1f;
    }

    void Over()
    {
        ShowMedal();

        AudioController.Stop("ScoreLoop");
    }
    
    /// <summary>
    /// Formats seconds as minutes:seconds:sixtieths of a second. For example, 75.5 gives m 1, s 15
    /// and 0.5 * 60 = 30, so the result is "01:15:30".
    /// </summary>
    public string GetTimeText(float value)
    {
        int m = (int)(value / 60);
        int s = (int)(value - m * 60);
        int ms = (int)((value - m * 60 - s) * 60);

        return m.ToString("00") + ":" + s.ToString("00") + ":" + ms.ToString("00");
    }

    void Break()
    {
        Scoreboard.sprite = breakImage;
    }

    void Update()
    {
        if (isStart)
        {
            // Refreshed every frame, so values changed through the setters show up immediately.
            selfTextList[0].text = GetTimeText(saveTime);
            selfTextList[1].text = "x" + saveStar;
            selfTextList[2].text = "x" + saveOther;
        }
    }


    float GetSaveTime()
    {   return saveTime; }

    void SetSaveTime(float x)
    {   saveTime = x; }

    int GetSaveStar()
    {   return saveStar; }

    void SetSaveStar(int x)
    {   saveStar = x; }

    int GetSaveOther()
    {   return saveOther; }

    void SetSaveOther(int x)
    {   saveOther = x; }
}
