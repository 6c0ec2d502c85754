/*
 * A per-level Unity controller, reached through the static single that Awake sets. Awake calls
 * InitGame to load the level data, car and level, then caches every RoadItem-tagged object. Each
 * Update runs five steps in order: camera choice (only in Run), stunt tracking in CarDeal, the
 * timer and out-of-bounds checks in GameDeal, the HUD refresh in UIDeal, and distance culling of
 * road items. Other scripts report events through the public methods, which change score,
 * stuntPoint, destoryPoint, stars and the car's nos and push the totals to InGameUI. Finish or
 * TimeUp set Over and schedule ShowGameOver two seconds later, and resets go through
 * BackSavePoint, guarded by isReseting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class InGame : MonoBehaviour {

    public bool isEditorLevel;
    public float needTime;
    public int needStar;
    public int needOther;
    public GameMode gameMode;
    /// <summary>
    /// Run is the first member of GameState, so it is the default value of this field, and nothing
    /// in this class assigns Start.
    /// </summary>
    public GameState gameState;
    public InGameUI ui;
    public CarInput car;
    public SmoothFollow followCamera;
    /// <summary>
    /// Assigned in Awake, and InGameUI reaches the controller through it; if two exist, the last
    /// one to run Awake is the one reached.
    /// </summary>
    public static InGame single;
    /// <summary>
    /// Holds the most recently entered trigger; roadTriggerCount counts entries minus exits, kept
    /// by AddNewRoadTrigger and RemoveRoadTrigger.
    /// </summary>
    public RoadTrigger nowRoadTrigger;
    public int roadTriggerCount;

    public int score;
    public int destoryPoint;
    public int stuntPoint;

    /// <summary>
    /// Holds elapsed seconds in StuntMode and BreakMode. In the timed modes it holds remaining
    /// seconds, and LoadLevelData starts it at needTime.
    /// </summary>
    public float time;

    private Transform savePoint;//存档点

    private bool useOtherCamera;//是否使用滑轨摄像机

    /// <summary>
    /// While this is above zero, GameDeal adds frame time to outSideTime and forces an
    /// out-of-bounds reset once more than a second has gathered. ReduceOutSide never lets it drop
    /// below zero.
    /// </summary>
    private int outSideCount;
    public float outSideTime;

    public int stars;
    /// <summary>
    /// These are points per second of two-wheel driving and of drifting. For example, a 2.5 s drift
    /// scores (int)(2.5 × 1000) = 2500.
    /// </summary>
    private float tiltScore = 1000;
    private float tiltTime;
    /// <summary>
    /// Nos added per second in CarDeal, used for both tilting and drifting.
    /// </summary>
    private float tiltnos = 1;
    private float driftScore = 1000;
    private float driftTime;
    private float driftnos = 1;
    /// <summary>
    /// Set by DriftingHitWall; when it is true at the end of a drift, the drift earns no points.
    /// </summary>
    private bool driftingHitWall;
    /// <summary>
    /// Stops OutSideReset from queuing a second BackSavePoint. SetResetingToFalse clears it three
    /// seconds after BackSavePoint runs.
    /// </summary>
    private bool isReseting;
    private List<GameObject> roadItems;

    public GameObject housead;
    
	public enum GameMode
	{
		StuntMode,BreakMode,TimeStuntMode,TimeBrakMode
	}
    public enum GameState
    {
        Run,Start,Pause,Over
    }
    void Awake()
    {
        // Set before InitGame, so the instance is already reachable while InitGame instantiates
        // the car and level.
        single = this;
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        LANVOZASound.Single().PlayMusic("Bg1");
        InitGame();
		// Runs after InitGame, so road items inside the instantiated level prefab are included;
		// FindGameObjectsWithTag only finds active objects.
		roadItems = GameObject.FindGameObjectsWithTag("RoadItem").ToList();
    }
	/// <summary>
	/// Keeps only road items within 200 units of the car active, checked every frame. When a
	/// destroyed entry is met, that one entry is removed and the scan ends for this frame, so the
	/// remaining items are handled on the next frame.
	/// </summary>
	void RoadItemDeal()
	{
		for(int i =0;i<roadItems.Count;i++)
		{
			if(roadItems[i] == null)
			{
				roadItems.RemoveAt(i);
				break;
			}

			if(Vector3.Distance (roadItems[i].transform.position,car.transform.position) < 200)
			{
				roadItems[i].SetActive(true);
			}
			else{
				roadItems[i].SetActive(false);
			}
		}
	}
	
    /// <summary>
    /// 读取关卡
    /// </summary>
    void InitGame()
    {
        // Editor levels skip data loading and spawning, so the car, the level and the mode fields
        // must already be set in the scene.
        if (!isEditorLevel)
        {
            LoadLevelData();
            if (car == null)
            {
                // The car prefab is loaded from Resources under Car/ with Main's nowCar as the
                // name, and only when no car was assigned.
                GameObject go = (GameObject)Instantiate(Resources.Load("Car/" + Main.Sington().nowCar));
                car = go.GetComponent<CarInput>();
            }
            Debug.Log("Level/Level" + Main.Sington().nowLevel);
            // The level prefab path is Level/Level plus the level number; for example, nowLevel 3
            // gives Level/Level3.
            Instantiate(Resources.Load("Level/Level" + Main.Sington().nowLevel));

        }
            // Runs for editor and loaded levels alike, so followCamera and ui must be set and car
            // must exist by this point.
            SetCarToStartPoint();
            followCamera.target = car.transform;
            SetCtrl();
            SetGameMode();
            ui.SetScoreText(0);
            // GetInt returns 0 for a missing key, so ads show unless RemoveAds has been stored as
            // exactly 1.
            if (PlayerPrefs.GetInt("RemoveAds") != 1)
            {
                ShowAds.showAd();
            }

        }
    void LoadCar()
    {

    }
    /// <summary>
    /// Reads the record keyed "level" plus nowLevel from Main's game data and copies its targets.
    /// Each of the four levelType strings picks one mode, and only the two timed modes set time to
    /// needTime so GameDeal can count down. A type matching none of them leaves gameMode as it was.
    /// </summary>
    void LoadLevelData()
    {
        GameDataEditor.GDELevelDataData ld;
        GameDataEditor.DictionaryExtensions.TryGetCustom(Main.Sington().GetGameDate(), "level" + Main.Sington().nowLevel, out ld);//读取关卡数据
        needTime = ld.needTime;//读取所需的时间
        needStar = ld.needProps;//读取所需的星
        needOther = ld.needStunt;//读取其他所需的道具
        if (ld.levelType == "路段特技")//读取关卡模式
        {
            gameMode = GameMode.StuntMode;
        }
        if (ld.levelType == "路段破坏")//读取关卡模式
        {
            gameMode = GameMode.BreakMode;
        }
        if (ld.levelType == "限时特技")//读取关卡模式
        {
            gameMode = GameMode.TimeStuntMode;
            time = needTime;
        }
        if (ld.levelType == "限时破坏")//读取关卡模式
        {
            gameMode = GameMode.TimeBrakMode;
            time = needTime;
        }
    }
    void SetGameMode()
    {
        // Both stunt modes hide the break counter and both break modes hide the stunt counter.
        switch (gameMode)
        {

            case GameMode.StuntMode:
                ui.ShowStuntMode();
                break;
            case GameMode.TimeStuntMode:
                ui.ShowStuntMode();
                break;
            case GameMode.BreakMode:
                ui.ShowBreakMode();
                break;
            case GameMode.TimeBrakMode:
                ui.ShowBreakMode();
                break;

        }
    }
    public void AddStar()
    {
        // Each call adds exactly one star, shows a +1 popup in the current language and refreshes
        // the star counter.
        stars =stars + 1;
        if(LanguageCtrl.nowLanguage == "Cn")
        { 
           ui.ShowInfo("星星\n+1", false, false);
        }
        else
        {
            ui.ShowInfo("Star\n+1", false, false);
        }
        ui.SetStarText(stars);
    }
    void SetCarToStartPoint()//将车辆放置在初始点
    {
        // Without a StartPoint object the car stays where it is. Velocity is cleared so the car
        // does not carry motion into the start.
        if (GameObject.Find("StartPoint"))
        {
            Transform t = GameObject.Find("StartPoint").transform;
            car.transform.position = t.transform.position;
            car.transform.forward = t.transform.forward;
            car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
    /// <summary>
    /// 游戏通关判定
    /// </summary>
    public void Finish()
    {
        // Once the level is Over, repeated calls do nothing.
        if(gameState ==GameState.Over)
        {
            return;
        }
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            ui.ShowBigInfo("到达终点",1, Color.white, 0);
        }
        else
        {
            ui.ShowBigInfo("Finish", 1, Color.white, 0);
        }
        LANVOZASound.Single().Play2DSound("cheer", 1f, 1f);
        LANVOZASound.Single().Play2DSound("Good2", 1f, 1f);
        // The overlay starts fading after 1 s and takes 0.5 s, so it is fully black at 1.5 s,
        // before ShowGameOver runs at 2 s and fades back in.
        ui.FadeToBlack(1);
        AudioController.StopAll(2);
        Invoke("ShowGameOver", 2);
        gameState = GameState.Over;
    }
    /// <summary>
    /// 时间结束
    /// </summary>
    public void TimeUp()
    {
        // Runs the same end sequence as Finish but without the Over check. GameDeal only calls it
        // in Run, and it sets Over, so from there it fires once.
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            ui.ShowBigInfo("时间结束",1, Color.white, 0);
        }
        else
        {
            ui.ShowBigInfo("Time's up", 1, Color.white, 0);
        }
        LANVOZASound.Single().Play2DSound("cheer", 1f, 1f);
        LANVOZASound.Single().Play2DSound("Good2", 1f, 1f);
        ui.FadeToBlack(1);
        AudioController.StopAll(2);
        Invoke("ShowGameOver", 2);
        gameState = GameState.Over;

    }
    void ShowGameOver()
    {
        // The car is made kinematic and parked far below the level, so it can no longer hit
        // triggers or score while the results screen is up, and a pending reset is called off.
        CancelInvoke("BackSavePoint");
        car.GetComponent<Rigidbody>().isKinematic = true;
        car.transform.position = Vector3.one * -100;
        followCamera.isFollow = false;
        followCamera.StopShakeCamera();
        GameObject p = GameObject.Find("GameOverPoint");
        if (p != null)
        {
            followCamera.transform.position = p.transform.position;
            followCamera.transform.rotation = p.transform.rotation;
        }
        ui.FadeFromBlack();
        // Timed modes pass needTime as the time value and untimed modes the elapsed time. Break
        // modes report destoryPoint, stunt modes report stuntPoint with the last flag true, and
        // score / 10 is integer division (2345 gives 234).
        if (gameMode == GameMode.BreakMode)
        {
            ui.gameover.StartGameOver(time, needTime, stars, needStar, destoryPoint, needOther, score, score / 10,false);
        }
        if (gameMode == GameMode.TimeBrakMode)
        {
            ui.gameover.StartGameOver(needTime, needTime, stars, needStar, destoryPoint, needOther, score, score / 10, false);
        }
        if (gameMode == GameMode.StuntMode)
        {
            ui.gameover.StartGameOver(time, needTime, stars, needStar, stuntPoint, needOther, score, score / 10, true);
        }
        if (gameMode == GameMode.TimeStuntMode)
        {
            ui.gameover.StartGameOver(needTime, needTime, stars, needStar, stuntPoint, needOther, score, score / 10, true);
        }
        housead.SetActive(true);
    }
    public void AddOutSide()//增加出界计数
    {
        // Starts the out-of-bounds reset at once; outSideCount is not changed here.
        OutSideReset();
    }
    public void ReduceOutSide()
    {
        outSideCount--;
        if(outSideCount<0)
        {
            outSideCount = 0;
        }
    }
    public void SetCtrl()
    {

        ui.SetCtrl(Main.Sington().ctrlType);
    }
    public void ResetGame()
    {

        // Reloads the scene by name through ChangeScene and does not touch Time.timeScale, which
        // InGameUI.ResetGame sets to 1 before calling this.
        ChangeScene.StartChange(Application.loadedLevelName, 2);
    }
    public void PauseGame()
    {

        gameState = GameState.Pause;
        // followCamera is set to ignore time scale and given the Pause view before the freeze
        // stops physics and the timer.
        followCamera.useTimeScale = false;
        followCamera.SetCameraIndex("Pause", 1);
        Time.timeScale = 0;

    }
    public void ContinueGame()
    {

        gameState = GameState.Run;
        followCamera.useTimeScale = true;
        Time.timeScale = 1;
        // Re-applies Main's ctrlType so the on-screen control layout matches it after resuming.
        SetCtrl();

    }
    public void SetSavePoint(Transform target)
    {
        savePoint = target;
    }
    public void OutSideReset()
    {
        // isReseting makes extra calls do nothing until SetResetingToFalse runs, and the car moves
        // back after one second.
        if (isReseting)
            return;
        isReseting = true;
        Invoke("BackSavePoint", 1);
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            ui.ShowBigInfo("出界", 2, Color.red, 0);
        }
        else
        {
            ui.ShowBigInfo("OutSide", 2, Color.red, 0);
        }
    }

    public void AccidanReset()
    {
        // Sets isReseting without checking it and moves the car back after 3 s, showing a red
        // failure banner and playing a sound.
        isReseting = true;
        Invoke("BackSavePoint", 3);
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            ui.ShowBigInfo("特技失败", 4, Color.red, 1);
        }
        else
        {
            ui.ShowBigInfo("Stunt Failure", 4, Color.red, 1);
        }
        LANVOZASound.Single().Play2DSound("NoGood", 1f, 1f);
    }
    /// <summary>
    /// 回档
    /// </summary>
    public void BackSavePoint()
    {
        // Puts the car at the last save point, or at StartPoint when none is set, facing the same
        // way. It is reached from the delayed Invoke in the reset methods and directly from the UI
        // button, and ShowGameOver cancels a pending call; isReseting stays true for 3 s
        // afterwards.
        car.GetVehicleController().ClearWheelPars();
        Invoke("SetResetingToFalse", 3);
        ui.FadeFromBlack();
        car.AccidenCancel();
        if (savePoint != null)
        {
            car.transform.position = savePoint.transform.position;
            car.transform.forward = savePoint.transform.forward;
            // Velocity is only cleared on a non-kinematic body, so this is skipped once
            // ShowGameOver has made the car kinematic.
            if (!car.GetComponent<Rigidbody>().isKinematic)
            {
                car.GetComponent<Rigidbody>().velocity = Vector3.zero;
                car.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

            }
        }
        else
        {
            SetCarToStartPoint();
        }
        car.GetComponent<FlashEffect>().StartFlash();
    }
    void SetResetingToFalse()
    {
        isReseting = false;
    }
    
    
    public void StartDriftingDeal()//开始漂移后
    {
        // CarDeal calls this on the first drifting frame, while driftTime is still 0, and it
        // clears the wall flag for the new drift.
        driftingHitWall = false;
            ui.ShowInfo("漂移",true,false);
        driftTime = 0.0f;
    }
    public void DriftingHitWall()
    {
        driftingHitWall = true;
    }
    public bool IsDriftingHitWall()
    {
        return driftingHitWall;
    }
    public void StopDriftingDeal()//停止漂移
    {
       // A drift that hit a wall scores nothing. driftTime is cleared either way, so the next
       // drifting frame counts as a new start.
       if(!IsDriftingHitWall())
       {
           ChangeScore(GetDriftScore());
       }
       driftTime = 0;
    }
    public int GetDriftScore()
    {
        return (int)(driftTime * driftScore);
    }
    public bool GetIsTilting()//当前滚轮是否有效
    {
        if (car.GetIsTilting())
        {
            return true;
        }
        return false;
    }
    public void StartTilt(Vector3 trotate, float ty, bool isleft, float distance, float speed)//开始滚轮
    {
        // Ignored while already tilting. car.StartTilt decides whether the tilt begins, and only
        // then do the balance bar, stunt point, popup and sound follow.
        if (GetIsTilting())
        {
            return;
        }
        if (car.StartTilt(trotate, ty, isleft, distance, speed))
        {
            ui.balanceBar.StartTilt(car.balanceHard);
            tiltTime = 0;
            if (LanguageCtrl.nowLanguage == "Cn")
            {
                ui.ShowInfo("单侧行驶", false, true);
            }
            else
            {
                ui.ShowInfo("2 Wheel Driving", false, true);
            }
            ChangeStuntPoint(1);
            LANVOZASound.Single().Play2DSound("Wow", 1f, 1f);
        }
        
    }
    public void StopTilt()//停止滚轮
    {
        // Scores tiltTime × tiltScore and then clears tiltTime, so a second call with no tilting
        // in between adds 0.
        ChangeScore(GetTiltScore());
        ui.balanceBar.StopTilt();
        tiltTime = 0;
    }
    public int GetTiltScore()
    {
        return (int)(tiltTime * tiltScore);
    }
    public bool IsDrifting()
    {
        return car.GetVehicleController().drifting;
    }
    
    
    /// <summary>
    /// Tracks the two timed stunts each frame. While the car tilts, tiltTime and nos grow, and the
    /// tilt ends when the balance bar reports isover. When the car is not tilting and the bar is
    /// not over, StopTilt runs every frame: the first call scores the gathered tiltTime and later
    /// calls add 0. driftTime serves both as the drift timer and as the mark that a drift is in
    /// progress.
    /// </summary>
    void CarDeal()//车辆处理,主要是特技相关的
    {
        if (car.GetIsTilting())
        {
            car.SetTiltShakeValue(ui.balanceBar.nowPercent);
            tiltTime += Time.deltaTime;
            ChangeNosValue(Time.deltaTime * tiltnos);
            if (ui.balanceBar.isover)
            {
                car.StopTilt();
                StopTilt();
            }
         
        
        }
        else
        {
            if (!ui.balanceBar.isover)
            {
                StopTilt();
               
            }
        }
        if(IsDrifting())
        {
            if(driftTime == 0)
            {
                StartDriftingDeal();
            }
            driftTime += Time.deltaTime;
            ChangeNosValue(Time.deltaTime * tiltnos);
        }
        else
        {
            if(driftTime >0)
            {
                StopDriftingDeal();
            }
        }
     
    }
    void GameDeal()
    {
        // Only acts in Run, so pause and game over freeze the timer and the out-of-bounds count.
        if (gameState == GameState.Run)
        {
            if (gameMode == GameMode.StuntMode || gameMode == GameMode.BreakMode)
            {
                time += Time.deltaTime;
            }
            if(gameMode == GameMode.TimeStuntMode || gameMode == GameMode.TimeBrakMode)
            {
                // The countdown can dip below zero on its last frame; for example, 0.01 − 0.02
                // gives −0.01, and the next frame clamps it to 0 and calls TimeUp.
                if(time >0)
                {
                    time-=Time.deltaTime;
                }
                else
                {
                    time = 0;
                    if (gameState == GameState.Run)
                    {
                        TimeUp();
                    }
                }
            }
            // Once outSideCount has stayed above 0 for more than a second, OutSideReset fires and
            // outSideTime restarts, so the reset repeats about every second while the car stays
            // out.
            if (outSideCount > 0)
            {
                outSideTime += Time.deltaTime;
                if (outSideTime > 1)
                {
                    outSideTime = 0;
                    OutSideReset();
                }
            }
            else
            {
                outSideTime = 0;
            }
        }
    }

    void UIDeal()
    {
        ui.SetTimeText(time);
        ui.SetNosValue(car.GetNowNosValue());
		float shownSpeed = car.GetComponent<Rigidbody>().velocity.magnitude;
		// The shown speed is capped at the controller's limit, the boost limit while boosting, so
		// physics spikes do not show on the display.
		if(!car.GetVehicleController().boost && shownSpeed > car.GetVehicleController().MaxHorizontalVelocity)
		{
			shownSpeed = car.GetVehicleController().MaxHorizontalVelocity;
		}
		if(car.GetVehicleController().boost && shownSpeed >  car.GetVehicleController().boostMaxHorizontalVelocity)
		{
			shownSpeed = car.GetVehicleController().boostMaxHorizontalVelocity;
		}
		ui.SetSpeedText(shownSpeed);
    }

    void Update()
    {

        // Only the camera step is limited to Run; the others also run while paused or over, when
        // deltaTime is 0 under timeScale 0.
        if (gameState == GameState.Run)
        {
            CameraCtrl();
        }
        CarDeal();

        GameDeal();

        UIDeal();

		RoadItemDeal();
		
        // Escape reloads the current scene at once, without the ChangeScene fade that ResetGame
        // uses, and unfreezes a paused game as ResetGame does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Time.timeScale = 1;
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
    public void ChangeDestoryPoint(int changevalue)
    {
        destoryPoint += changevalue;
        ui.SetbreakText(destoryPoint);
    }
    public void ChangeStuntPoint(int changevalue)
    {
        stuntPoint += changevalue;
        ui.SetStuntText(stuntPoint);
    }
    public void ChangeScore(int changeScore)
    {
        score += changeScore;
        ui.SetScoreText(score);
    }
    public void ChangeNosValue(float value)
    {
        car.ChangeNosNos(value);
    }
    public void DestroyItem(int changeScore, float nosValue, int point, string info,int type = 0)
    {
        // An empty info string gives only the destroy sound, with no change to score, nos or
        // destoryPoint.
        if (info != string.Empty)
        {
            ui.ShowInfo(info +"\n+" + changeScore,false,false);
            ChangeScore(changeScore);
            ChangeNosValue(nosValue);
            ChangeDestoryPoint(point);
            
        }
        LANVOZASound.Single().Play2DSound("Destroy", 1f, 1f);
    }

    /// <summary>
    /// 车辆特技，涉及道具：1分数，2nos，3特技积分
    /// </summary>
    /// <param name="changeScore"></param>
    /// <param name="nosValue"></param>
    /// <param name="point"></param>
    /// <param name="info"></param>
    public void DoStunt(int changeScore, float nosValue, int point, string info,int type = 0)
    {

        // Applies all three rewards, triggers the car's stunt effect, shows a popup with the score
        // and plays a sound.
        ChangeScore(changeScore);
        ChangeNosValue(nosValue);
        ChangeStuntPoint(point);
        ShowStuntEffect();
        ui.ShowInfo(info + "\n+" + changeScore, false,false);
        LANVOZASound.Single().Play2DSound("Wow", 1f, 1f);
    }

    /// <summary>
    /// 滑翔特技
    /// </summary>
    /// <param name="changeScore"></param>
    /// <param name="nosValue"></param>
    /// <param name="point"></param>
    /// <param name="info"></param>
    /// <param name="index"></param>
    public void DoFlyStunt(int changeScore, float nosValue, int point,string info,int index,int level = 0)
    {
    
        ChangeScore(changeScore);
        ChangeNosValue(nosValue);//可用
        ChangeStuntPoint(point);
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            // The popup name comes from car.cardata.flyStunt[index], so index must be within that
            // array.
            ui.ShowInfo(car.cardata.flyStunt[index].name + "\n+" + changeScore, false, false);
        }
        else
        {
            ui.ShowInfo(car.cardata.flyStunt[index].EnglishName + "\n+" + changeScore, false, false);
        }
        // Integer Random.Range excludes 10, so only 6 to 9 pass, which gives a 4-in-10 chance of
        // the "Good" plus level voice.
        if (Random.Range(0, 10) > 5 )
        {
            LANVOZASound.Single().Play2DSound("Good" + level, 1f, 1f);
        }
        // Pitch rises by 0.1 per level; for example, level 3 plays at 1.3.
        LANVOZASound.Single().Play2DSound("Stunt", 1f, 1 + level * 0.1f);
        
    }

    public CarInput GetCarInput()
    {

        return car;
    }
    public void AddNewRoadTrigger(RoadTrigger tRoadTrigger)
    {
        // Adding counts overlapping triggers. RemoveRoadTrigger clears nowRoadTrigger even when
        // the count stays above zero.
        nowRoadTrigger = tRoadTrigger;
        roadTriggerCount++;
    }
    public void RemoveRoadTrigger()
    {
        nowRoadTrigger = null;
        roadTriggerCount--;
    }
    public void SetCameraIndex(string cname,float speed,bool useother)
    {
        // With useother true, followCamera gets the named view and CameraCtrl stops choosing
        // views. With false, only the flag changes, and CameraCtrl takes over again on the next
        // Run frame.
        useOtherCamera = useother;
        if (useOtherCamera)
        {
            followCamera.SetCameraIndex(cname, speed);
        }
    }

    public void ShowStuntEffect()
    {
        car.GetStuntCtrl().ShowStuntEffect();
    }

    /// <summary>
    /// 物体是否是汽车的子物体（玩家也是汽车的子物体）
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool IsChildOfCar(Transform obj)
    {
        // Transform.IsChildOf also returns true for the car's own transform.
        return obj.IsChildOf(car.transform);
    }

    public void SetCarSpeed(float speed)
    {
        // Keeps the direction and sets the magnitude; a car standing still stays still, because a
        // zero vector normalizes to zero.
        car.GetComponent<Rigidbody>().velocity = car.GetComponent<Rigidbody>().velocity.normalized * speed;
    }
    public void SubCarSpeed(float speed)
    {
        // Acts as a cap: speed is only lowered when it is above the given value.
        if (car.GetComponent<Rigidbody>().velocity.magnitude > speed)
        {
            SetCarSpeed(speed);
        }
    }

    public void ReduceCarSpeed(float speed)
    {
        if(car.GetComponent<Rigidbody>().isKinematic)
        {
            return;
        }
        // Subtracts from the current speed and clamps at zero; 30 − 10 gives 20, and 5 − 10 gives
        // 0.
        float newSpeed = car.GetComponent<Rigidbody>().velocity.magnitude - speed;


        if (newSpeed < 0)
        {
            newSpeed = 0;
        }
        car.GetComponent<Rigidbody>().velocity = newSpeed * car.GetComponent<Rigidbody>().velocity.normalized;
    }
    public void ResetMaxSpeed(float changePercent,float reduceSpeed=0)
    {
        // Sets maxSpeedOffset and slows the car at once when reduceSpeed is above 0;
        // SetToDefaultMaxSpeed puts the offset back to 0.
        car.GetVehicleController().maxSpeedOffset = changePercent;
        ReduceCarSpeed(reduceSpeed);
    }
    
    public void SetToDefaultMaxSpeed()
    {
        car.GetVehicleController().maxSpeedOffset = 0.0f;
    }
    public SmoothFollow GetCamera()
    {
        return followCamera;
    }

    public void SetNoUseRotateCamera()
    {
        followCamera.SetNoUseRotate();
    }
    public void SetUseRotateCamera()
    {
        followCamera.SetUseRotate();
    }

    void CameraCtrl()
    {
        // Does nothing while a rail camera is active. Otherwise boosting shakes the camera, and
        // the view is InAir when airborne; on the ground it is CarBoost, CarDrifting or Car0, in
        // that order of priority.
        if (!useOtherCamera)
        {
            if (car.GetVehicleController().boost)
            {
                followCamera.ShakeCamera();
            }
            else
            {
                followCamera.StopShakeCamera();
            }

            if (!car.IsGround())//车辆离地
            {
                followCamera.SetCameraIndex("InAir", 1f);
            }
            else
            {
                if (car.GetVehicleController().boost)
                {
                    followCamera.ShakeCamera();
                    followCamera.SetCameraIndex("CarBoost", 1f);
                }
                else
                {
                    followCamera.StopShakeCamera();
                    if(car.GetVehicleController().drifting)
                    {
                        followCamera.SetCameraIndex("CarDrifting",1);
                    }
                    else
                   followCamera.SetCameraIndex("Car0", 1f);
                }
            }
        }
    }
    
}
