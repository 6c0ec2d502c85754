/*
 * Plays the Bg music on start if music is on and not already playing; Shop opens the shop scene.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (LANVOZASound.Single().isMusicOn && !AudioController.IsPlaying("Bg"))
            LANVOZASound.Single().PlayMusic("Bg");

	}
    public void Shop()
    {
        ChangeScene.StartChange("Shop", 2f);
    }
}
