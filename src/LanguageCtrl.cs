using UnityEngine;
using GameDataEditor;
using UnityEngine.UI;

public class LanguageCtrl : MonoBehaviour {

	public GDELevelDataData level;

	public static string nowLanguage = "En";

	void Start () {
		Main.Sington ().GetGameDate ();
	}

	/// <summary>
	/// Returns the key itself when there is no text record for it, the chosen language's text is
	/// empty or nowLanguage is neither "En" nor "Cn".
	/// </summary>
	public string GetText(string key){
		GDETextInfoData textData;
		if (!GameDataEditor.DictionaryExtensions.TryGetCustom (Main.Sington ().GetGameDate (), key, out textData)) {
			return key;
		}
		string str = string.Empty;
		if (nowLanguage == "En") {
			str = textData.en;
		}
		if (nowLanguage == "Cn") {
			str = textData.cn;	
		}
		if (str == string.Empty) {
			return key;
		}
		return str;
	}

	private static LanguageCtrl mainSington;

	/// <summary>
	/// The first call creates a new GameObject holding this component, and later calls return that
	/// same instance.
	/// </summary>
	public static LanguageCtrl Sington(){
		if (mainSington == null) {
			GameObject go = new GameObject ();
			go.name = "LanguageCtrl";
			mainSington = go.AddComponent<LanguageCtrl> ();
			return mainSington;
		}
		return mainSington;
	}

}

public class TextLanguageChanger:MonoBehaviour{
	public string key;
	void Start(){
		GetComponent<Text> ().text = LanguageCtrl.Sington ().GetText(key);
	}
}
