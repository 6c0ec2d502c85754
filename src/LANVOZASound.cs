/*
 * Keeps music and sound on/off flags, saved in PlayerPrefs as bool text, and passes play requests
 * to AudioController only while the matching flag is on.
 */
using UnityEngine;

public class LANVOZASound {

	public static LANVOZASound single;

	public bool isMusicOn = true;

	public bool isSoundOn = true;

	public LANVOZASound()
	{
	}

	public void Init()
	{
		// bool.Parse reads the "True"/"False" text that SaveSetting writes, ignoring case; any
		// other stored text throws FormatException.
		isMusicOn = bool.Parse(PlayerPrefs.GetString("isMuiscOn", "true"));
		isSoundOn = bool.Parse(PlayerPrefs.GetString("isSoundOn", "true"));
	}

	public void SaveSetting()
	{
		PlayerPrefs.SetString("isMuiscOn", isMusicOn.ToString());
		PlayerPrefs.SetString("isSoundOn", isSoundOn.ToString());
	}

	public void PlayMusic(string musicname)
	{
		if(isMusicOn){
			AudioController.PlayMusic(musicname);
		}
	}

	public AudioObject Play2DSound(string soundname,float volume = 1, float pitch = 1, float delay = 0, float starttime = 0){
		if(isSoundOn){
				// Pitch is set after Play returns; a null result means sound is off or Play gave
				// nothing.
				AudioObject audioobject = AudioController.Play(soundname,volume,delay, starttime);
				if(audioobject != null){
					audioobject.pitch = pitch;
				}
				return audioobject;
		}
		return null;
	}

	public AudioObject PlaySound(string soundname, Vector3 sposition,Transform parent ,float volume = 1, float pitch = 1, float delay = 0, float starttime = 0){
		if(isSoundOn){
			AudioObject audioobject = AudioController.Play(soundname,sposition,parent,volume,delay, starttime);
			if(audioobject != null){
				audioobject.pitch = pitch;
			}
			return audioobject;
		}
		return null;
	}

	public static LANVOZASound Single()
	{
		if(single == null){
			single = new LANVOZASound();
			// Saved flags load only once, on first creation.
			single.Init();
			return single;
		}
		return single;
	}


}
