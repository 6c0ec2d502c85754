/*
 * Holds game-wide state as a lazily created singleton. Sington builds a GameObject named Main when
 * none is stored, and adding the component runs Awake, which loads the GDE data from "gde_data"
 * before any lookup through GetGameDate. Awake also reads coins and the control type from
 * PlayerPrefs, and Start keeps the object alive across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;
using LitJson;

public class Main : MonoBehaviour {
    private static Main mainSington;
    public int ctrlType = 0;
    public int coins = 100;
    public int nowLevel = 1;
    public string nowCar = "car1";
    public int pet = -1;

    public int medal1st = 0;
    public int medal2st = 0;
    public int medal3st = 0;
    public string levelName = "Level1";
    public string sceneName = string.Empty;
    public GameDataEditor.GDELevelDataData level;

    void Awake()
    {
        GameDataEditor.GDEDataManager.Init("gde_data");
        Load();
        coins = PlayerPrefs.GetInt("Coin", 0);
    }

    public Dictionary<string, object> GetGameDate()
    {
        return GameDataEditor.GDEDataManager.DataDictionary;
    }

	// Use this for initialization
	void Start () {
        DontDestroyOnLoad(gameObject);   
	}

    /// <summary>
    /// Writes the new total at once, so coins and the stored "Coin" key stay equal. The value may
    /// be negative.
    /// </summary>
    public void ChangeCoin(int value)
    {
        coins += value;
        PlayerPrefs.SetInt("Coin", coins);
    }

    public void Save()
    {
        PlayerPrefs.SetInt("CtrlType", ctrlType);
    }

    /// <summary>
    /// The current field value is the fallback, so without a saved key ctrlType keeps its default
    /// of 0.
    /// </summary>
    public void Load()
    {
        ctrlType = PlayerPrefs.GetInt("CtrlType", ctrlType);
    }

    public void LoadMedal()
    {
        List<string> allKeys;

        GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("LevelData", out allKeys);

        // Tallies are cumulative: a medal 3 counts toward all three. Levels holding medals 3, 2
        // and 1 give 1, 2 and 3.
        medal1st = 0;
        medal2st = 0;
        medal3st = 0;
        for (int i = 0; i < allKeys.Count; i++)
        {
            GameDataEditor.GDELevelDataData playerdata;
            GetGameDate().TryGetCustom(allKeys[i], out playerdata);
            if (playerdata.nowMedal == 3)
            {
                medal1st++;
                medal2st++;
                medal3st++;
            }

            if (playerdata.nowMedal == 2)
            {
                medal2st++;
                medal3st++;
            }

            if (playerdata.nowMedal == 1)
            {
                medal3st++;
            }
        }
    }

    public static Main Sington()
    {
        if (mainSington == null)
        {
            GameObject newObj = new GameObject() { name = "Main" };
            mainSington = newObj.AddComponent<Main>();
            return mainSington;
        }
        return mainSington;
    }

}
