/*
 * Button handlers that store the chosen language code in LanguageCtrl.nowLanguage and then start a
 * two-second change to the Cover scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageChoose : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    public void Cn()
    {
        LanguageCtrl.nowLanguage = "Cn";
        ChangeScene.StartChange("Cover",2f);
    }

    public void En()
    {
        LanguageCtrl.nowLanguage = "En";
        ChangeScene.StartChange("Cover",2f);
    }
}
