/*
 * Drives the level HUD and acts as the bridge for its buttons. InGame pushes values in each frame
 * through the Set methods, which format text for the current LanguageCtrl language, and the button
 * handlers forward to InGame.single or to its CarInput. Pause, tutorial tips and scene changes
 * also set Time.timeScale. The black overlay is faded in and out with DOTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class InGameUI : MonoBehaviour {
    public Image blackForeground;
    public BalanceBar balanceBar;
    public GameOver gameover;
    public StuntInfoPanel showInfoPanel;
    public BigInfoBar showBigInfo;
    public GameObject gameRunUi;
    public NosBar nosBar;
    public Text speedText;
    public Text scoretext;
    public Text timeText;
    public Text starText;
    public Text stuntText;
    public Text breakText;
    public GameObject breakBar;
    public GameObject stuntBar;
    public GameObject[] ctrls;
    public GameObject TutorialPanel;
    public GameObject[] tips;
    public int nowTip;
    public bool isInTutorial;
    float saveSpeed;

	// Use this for initialization
	void Start () 
    {
        
	}
    public void ShowTips(int index)
    {
        // Freezes time and shows only tips[index]; ClosePanel puts timeScale back to 1.
        isInTutorial = true;
        Time.timeScale = 0;
        TutorialPanel.SetActive(true);
        for(int i = 0;i<tips.Length;i++)
        {
            if(i != index)
            {
                tips[i].SetActive(false);
            }
            else
            {
                tips[i].SetActive(true);
            }
        }
        nowTip = index;
    }
    public void ClosePanel()
    {
        Time.timeScale = 1;
        TutorialPanel.SetActive(false);
    }
    public void BackGarage()
    {
        // timeScale goes back to 1 before leaving, since pausing and tips set it to 0.
        Time.timeScale = 1;
        ChangeScene.StartChange("Grage", 2);
    }

    public void NextLevel()
    {
		// The Tutorial scene goes to level select with car1 chosen. Otherwise, when the next
		// level's record exists and is unlocked, Main's nowLevel, levelName, sceneName and level
		// move on to it before the switch to the Mode scene.
		if(Application.loadedLevelName == "Tutorial")
		{
			Main.Sington().nowCar = "car1";
			ChangeScene.StartChange("LevelSelect", 2);
			return;
		}
        if (Main.Sington().level != null)
        {
            GameDataEditor.GDELevelDataData ld;
            GameDataEditor.DictionaryExtensions.TryGetCustom(Main.Sington().GetGameDate(), "level" + (Main.Sington().nowLevel + 1), out ld);
            if (ld != null)
            {
                if (ld.isUnlock)
                {
                    Debug.Log("changeto" + ld.name);
                    Main.Sington().nowLevel = Main.Sington().nowLevel + 1;
                    Main.Sington().levelName = ld.name;
                    Main.Sington().sceneName = ld.scene;

                    Main.Sington().level = ld;
                }
                else
                {
                    ChangeScene.StartChange("LevelSelect", 2);
                }
            }

        }
        ChangeScene.StartChange("Mode", 2);
        if (PlayerPrefs.GetInt("RemoveAds") != 1)
        {
            ShowAds.showAd();
        }
    }

    public void SetCtrl(int index)
    {
        // Shows only ctrls[index]; an index outside the array hides every layout.
        for (int i = 0; i < ctrls.Length; i++)
        {
            if (index != i)
            {
                ctrls[i].SetActive(false);
            }
            else
            {
                ctrls[i].SetActive(true);
            }
        }
    }
    
    public void ResetGame()
    {
        // timeScale is reset here before the reload, because InGame.ResetGame leaves it as it is.
        Time.timeScale = 1;
        InGame.single.ResetGame();
    }
    public void HideGameRun()
    {
        UITween.HideTween("GameRun");
    }

    public void PauseGame()
    {
        
        InGame.single.PauseGame();
        UITween.ShowTween("Pause");
        UITween.HideTween("GameRun");

    }
    public void ContinueGame()
    {
        
        InGame.single.ContinueGame();
        UITween.ShowTween("GameRun");
        UITween.HideTween("Pause");
    }
    public void ShowBigInfo(string info,int looptimes, Color color, float delay)
    {
        showBigInfo.ShowInfo(info, looptimes, color, delay, 0.5f);
    }

    public void ShowInfo(string info,bool isdrif = false,bool isbalance = false)
    {
        showInfoPanel.AddNewInfo(info,isdrif,isbalance);
    }
	
    public void ShowBreakMode()
    {
        stuntBar.SetActive(false);
    }
    public void ShowStuntMode()
    {
        breakBar.SetActive(false);
    }
    public void FadeToBlack(float delay = 0)
    {
        // Starts fully transparent and becomes opaque 0.5 s after the delay; the overlay stays
        // enabled and black until FadeFromBlack.
        blackForeground.enabled = true;
        blackForeground.color = new Color(0, 0, 0, 0);
        blackForeground.DOColor(new Color(0, 0, 0, 1), 0.5f).SetEase(Ease.Linear).SetDelay(delay);

    }

    /// <summary>
    /// 前部淡入出现的结果
    /// </summary>
    public void FadeFromBlack()
    {
        // Starts opaque and disables the image once it is transparent, so it stops covering the
        // HUD.
        blackForeground.enabled = true;
        blackForeground.color = new Color(0, 0, 0, 1);
        blackForeground.DOColor(new Color(0, 0, 0, 0), 0.5f).OnComplete(() =>
        {
            blackForeground.enabled = false;
        });

    }

	
	public void SetTimeText(float value)
    {
        // For example, 125.5 gives 02:05:30, where the third field is the fraction of a second
        // times 60.
        int mintue = (int)(value/60);
		int second = (int)(value-mintue*60);
		int minsecond = (int)((value-mintue*60-second)*60);
        timeText.text = mintue.ToString("00")+":"+second.ToString("00")+":"+minsecond.ToString("00");
    }
    public void SetStarText(int value)
    {
        starText.text = "" + value;
    }
    public void SetStuntText(int value)
    {
        stuntText.text = "" + value;
    }
    public void SetbreakText(int value)
    {
        breakText.text ="" + value;
    }
	public void SetSpeedText(float speed)
	{
        // Converts m/s to km/h and moves the shown value by at most 20 km/h per second; for
        // example, 10 m/s targets 36 and takes 1.8 s to reach from 0.
        saveSpeed = Mathf.MoveTowards(saveSpeed, speed * 3.6f, 20 * Time.deltaTime);
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            speedText.text ="时速:"+ (int)saveSpeed + "km/h";
        }
        else
        {
            speedText.text = "SPD:" + (int)saveSpeed + "km/h";
        }
	}
	/// <summary>
	/// Takes a float, and the int score from InGame converts to it implicitly.
	/// </summary>
	public void SetScoreText(float score)
	{
        if (LanguageCtrl.nowLanguage == "Cn")
		    scoretext.text ="分数:"+ score;
        else
            scoretext.text = "SCORE:"+ score;
	}
    public void SetNosValue(float value)
    {
        nosBar.SetValue(value);
    }
    #region 钮被按下后
    public void BoostUp()
    {
        InGame.single.GetCarInput().BoostUp();
    }
    public void BoostDown()
    {
        InGame.single.GetCarInput().BoostDown();
    }
    public void BreakUp()
    {
        InGame.single.GetCarInput().BreakUp();
    }
    public void BreakDown()
    {
        InGame.single.GetCarInput().BreakDown();
    }
    public void OnDownDown()
    {
        InGame.single.GetCarInput().OnDownDown();
    }
    public void OnDownUp()
    {
        InGame.single.GetCarInput().OnDownUp();
    }
    public void OnUpDown()
    {
        InGame.single.GetCarInput().OnUpDown();
    }
    public void OnUpUp()
    {
        InGame.single.GetCarInput().OnUpUp();
    }
    public void BackSavePoint()
    {
        InGame.single.BackSavePoint();
    }
    public void OnThrottleDown()
    {
        InGame.single.GetCarInput().OnThrottleDown();
    }
    public void OnThrottleUp()
    {
        InGame.single.GetCarInput().OnThrottleUp();
    }
    public void Touchf()
    {
        Debug.Log("sadf");
    }
    #endregion
	// Update is called once per frame
	void Update () 
    {
	
	}
}
