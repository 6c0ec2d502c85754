using UnityEngine;
using UnityEngine.UI;

public class TextureSet : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Sets the anchored position to (10, 10) at start, replacing what the editor set.
        GetComponent<RectTransform>().anchoredPosition = new Vector3(10, 10);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
