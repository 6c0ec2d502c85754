/*
 * Reads the stunt record "id551" from game data on Awake, keeping its score, nitro bonus, points
 * and a Chinese or English label. Each GiantAdd call counts one hit.
 */
using UnityEngine;
using GameDataEditor;
public class Giant : MonoBehaviour{
    int count = 0;
    public int score;
    public float addnos;
    public int point;
    public string stuntInfo;
	// Use this for initialization
    void Awake() {
        GDESpecialStuntDataData data;
        Main.Sington().GetGameDate().TryGetCustom("id551", out data);
        score = data.score;
        addnos = data.nosadd;
        point = data.point;
        if (LanguageCtrl.nowLanguage == "Cn"){              
            stuntInfo = data.name;
        }
        else{
            stuntInfo = data.EnglishName;
        }
        
    }
    public void GiantAdd() {
        count++;
        // Equality makes the stunt fire only on the third hit. Later hits keep counting but award
        // nothing.
        if (count == 3) {            
            InGame.single.DoStunt(score, addnos, point, stuntInfo, 0);
        }
    }
}
