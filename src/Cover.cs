/*
 * Runs the title screen. On start it plays the "Show" UI tween, starts background music if it is
 * enabled and not already playing, spins the 3D title model at intervals, and sets the music and
 * sound toggles from the saved sound settings. Button handlers start the game, open or close the
 * settings panel, and save toggle changes through the sound singleton.
 */
using UnityEngine;
using UnityEngine .UI ;
using DG.Tweening;

public class Cover : MonoBehaviour {
	public Transform title;
	public Transform titlemodel;
	public Transform lookTarget;
	public Toggle music;
	public Toggle sound;
	// Use this for initialization
	void Start () {
		// Sets the panel to its hidden state first, so the show tween always starts from hidden.
		UITween.SetTweenHide("Show");
		UITween.ShowTween("Show");

        //打开背景音乐
        if (LANVOZASound.Single().isMusicOn==true
            && AudioController.IsPlaying("Bg")==false)
        {
            LANVOZASound.Single().PlayMusic("Bg");
        }
		// The first spin is after 2 seconds, then one spin every 5 seconds. Each spin adds 360
		// degrees about local Z over 1 second.
		InvokeRepeating("Rotate3D",2f,5f);

		music.isOn=LANVOZASound.Single().isMusicOn;
		sound.isOn=LANVOZASound.Single().isSoundOn;
	}
	void Rotate3D()
	{
		titlemodel.DOLocalRotate(new Vector3(0,0,360), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad);
	}
	void Update()
	{
		title.transform.LookAt(lookTarget);
	}
	/// <summary>
	/// The PlayerPrefs flag "IsFrist" defaults to 1. On first play it picks car5 and the Tutorial
	/// scene and stores 0, so this branch runs only once.
	/// </summary>
	public void Play()
    {
        if (PlayerPrefs.GetInt("IsFrist", 1) == 1)
        {
            Main.Sington().nowCar = "car5";
            Main.Sington().sceneName = "Tutorial";

            PlayerPrefs.SetInt("IsFrist", 0);
            ChangeScene.StartChange("Loading", 2);
        }
        ChangeScene.StartChange("LevelSelect", 2);
    }

	/// <summary>
	/// Saves the setting straight away, then stops the music or restarts the "Bg" track to match
	/// the toggle.
	/// </summary>
	public void OnMusic()
	{
		LANVOZASound.Single().isMusicOn=music.isOn;
		LANVOZASound.Single().SaveSetting();
		
		if(LANVOZASound.Single().isMusicOn==false)
		{
			AudioController.StopMusic();
		}
		else
		{
			//打开背景音乐
			LANVOZASound.Single().PlayMusic("Bg");
		}
	}
	
	public void OnSound()
	{
		LANVOZASound.Single().isSoundOn=sound.isOn;
		LANVOZASound.Single().SaveSetting();
	}
	
	public void Setting()
	{
		UITween.ShowTween("Setting");
	}
	
	public void CloseSetting()
	{
		UITween.HideTween("Setting");
	}
}
