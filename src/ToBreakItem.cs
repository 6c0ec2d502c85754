/*
 * Base for obstacles the car can smash. Awake fills nosValue, score, point, reduceSpeed, the
 * display name and the mass from the game-data record named by itemName. Subclasses call
 * ReduceCarSpeed to pass reduceSpeed on to InGame.
 */
using UnityEngine;
using GameDataEditor;

public class ToBreakItem : MonoBehaviour {

    public string itemName;

    public int point;

    public bool isHit = false;

    public float nosValue = 1;
    public int score = 10;
    public float disposeTime = 10;
    public float reduceSpeed = 10;
    public string breakInfo = string.Empty;


    void Awake()
    {
        // An empty itemName, or no matching record, leaves the inspector values in place.
        if (itemName == string.Empty)
        {
            return;
        }

        GameDataEditor.GDERoadPropsData roaddata;
        // Main.Sington initializes the data on first use, so this lookup works even before any
        // Main exists.
        Main.Sington().GetGameDate().TryGetCustom(itemName, out roaddata);
        if (roaddata != null)
        {
            nosValue = roaddata.nosadd;
            score = roaddata.score;
            point = roaddata.point;
            reduceSpeed = roaddata.speedChange;
            // Only "Cn" picks name. Any other language setting uses EnglishName.
            if (LanguageCtrl.nowLanguage == "Cn")
            {
                breakInfo = roaddata.name;
            }
            else
            {
                breakInfo = roaddata.EnglishName;
            }

            if (GetComponent<Rigidbody>())
            {
                GetComponent<Rigidbody>().mass = roaddata.mass;
            }
        }
    }

    // Use this for initialization
    void Start () {
	    
	}

    public virtual void Break()
    {

    }

    public void ReduceCarSpeed()
    {
        InGame.single.ReduceCarSpeed(reduceSpeed);
    }

    void Dispose()
    {
        Destroy(gameObject);
    }
}
