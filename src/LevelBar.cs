/*
 * Fills one level card from a level-data record and switches between its locked and unlocked
 * views. Join stores that level in Main and then changes to the garage scene.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
public class LevelBar : MonoBehaviour {
    public Image view;
    public Image lockView;
    public Image medal;
    public Image needMedal;
    public GameObject lockPart;
    public GameObject unlockPart;
    public Text needMadalinfo;
    public Text target;
    public Text score;
    public Text title;

    public Sprite[] medals;
    public int nowLevel;
    public GDELevelDataData leveldata;
	// Use this for initialization
	void Start () {
	
	}
    public void LoadData(GDELevelDataData data,int level)
    {
        leveldata = data;
        Sprite tsprite = Resources.Load<Sprite>(data.viewPath);
        // The shown name drops the first five characters of data.name, so a name shorter than five
        // characters throws.
        title.text = LanguageCtrl.Sington().GetText("t_LevelName").Replace("*", data.name.Substring(5));
        if (tsprite)
        {
            view.sprite = tsprite;
            lockView.sprite = tsprite;
        }
        if (data.isUnlock)
        {
            lockPart.SetActive(false);
            unlockPart.SetActive(true);
            score.text = LanguageCtrl.Sington().GetText("t_Best Score") + ":" + data.score;
            // nowMedal indexes medals directly, and a best score of zero hides the medal even
            // though its sprite was set.
            medal.sprite = medals[data.nowMedal];
            if (data.score == 0)
                medal.enabled = false;
        }
        else
        {
            medal.enabled = false;
            unlockPart.SetActive(false);
            lockPart.SetActive(true);
            needMadalinfo.text = LanguageCtrl.Sington().GetText("t_Require") + "  " + data.medalCount;
            // A level that needs zero medals shows no requirement text and scales the medal icon
            // down to nothing.
            if (data.medalCount == 0)
            {
                needMadalinfo.text = string.Empty;
                needMedal.transform.localScale = Vector3.zero;
            }
            // Three fixed level-data values choose medals[3], [2] or [1]; any other value leaves
            // the sprite as it was.
            if (data.needMedal == "金")
                needMedal.sprite = medals[3];
            if (data.needMedal == "银")
                needMedal.sprite = medals[2];
            if (data.needMedal == "铜")
                needMedal.sprite = medals[1];


        }

        if (data.levelType == "路段特技")
            target.text = "STUNTS MODE";
        if (data.levelType == "限时特技")
            target.text = "STUNTS Time Trial";
        if (data.levelType == "路段破坏")
            target.text = "DESTROYING MODE";
        if (data.levelType == "限时破坏")
            target.text = "DESTROYING Time Trial";
        // In the Cn language the raw levelType string replaces the English mode label set above.
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            target.text = data.levelType;
        }
        nowLevel = level;
	}

    public void Join()
    {
        // Copies this card's record, number, scene and name into Main before the two-second change
        // to the garage.
        Main.Sington().level = leveldata;
        Main.Sington().nowLevel = nowLevel;
        Main.Sington().sceneName = leveldata.scene;
        Main.Sington().levelName = leveldata.name;
        ChangeScene.StartChange("Grage", 2f);
    }
}
