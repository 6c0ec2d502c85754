using UnityEngine;

using UnityEngine.UI;

public class CoinBar : MonoBehaviour {
    public Text  cointext;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Refreshed every frame, so coin changes made anywhere show up without a callback.
        cointext.text = "" + Main.Sington().coins;
	}
}
