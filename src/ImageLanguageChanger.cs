using UnityEngine;
using UnityEngine.UI;

public class ImageLanguageChanger : MonoBehaviour {

    public Sprite enSprite;
    public Sprite cnSprite;

    //加上这个代码后运行可以自己set size
    public bool SetNativeSize = true;

	// Use this for initialization
	void Start () {
        // Any other language value leaves the prefab's sprite in place.
        if (LanguageCtrl.nowLanguage == "En")
        {
            GetComponent<Image>().sprite = enSprite;
        }
        if (LanguageCtrl.nowLanguage == "Cn")
        {
            GetComponent<Image>().sprite = cnSprite;
        }
        // Resizes the rect to the sprite's pixel size, since each language's sprite may differ.
        if (SetNativeSize)
            GetComponent<Image>().SetNativeSize();

    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
