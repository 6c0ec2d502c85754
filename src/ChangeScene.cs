using UnityEngine;

public class ChangeScene : MonoBehaviour
{
	static public string lastSceneName = string.Empty;
	public Texture image;
	public float addtime = 5f;
	public bool isOut = true;
	public float nowalpha;
	public string loadName = string.Empty;
	double lastTime;
	// Use this for initialization
	void Start(){
		lastTime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		// Real time keeps the fade running when Time.timeScale is zero. elapsed is the number of
		// seconds since the last Update.
		float elapsed = Time.realtimeSinceStartup - (float)lastTime;
		
		if(isOut){
			// Alpha rises by addtime per second, so an addtime of 2 fades in over about 0.5
			// seconds.
			nowalpha+=elapsed*addtime;
			if(nowalpha>=1){
				nowalpha=1;
				// The object survives the load because of DontDestroyOnLoad, and then fades back
				// out.
				isOut=false;
				lastSceneName=Application.loadedLevelName;
				Application.LoadLevel(loadName);
			}
		}else{
			nowalpha-=elapsed*addtime;
			if(nowalpha<=0){
				Destroy(gameObject);
			}
		}
		lastTime = Time.realtimeSinceStartup;
	}
	public void OnGUI(){
		GUI.depth=0;
		Color col=GUI.color;
		GUI.color=new Color(1,1,1,nowalpha);
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),image);
		GUI.color=col;
	}
	public static void StartChange ( string scenename , float caddtime=2){
		// Only one transition runs at a time. A call made while "changer" exists is ignored.
		if(GameObject.Find("changer") == null ){

			GameObject agobj=(GameObject)Instantiate(Resources.Load("changer"));
			DontDestroyOnLoad(agobj);
			agobj.GetComponent<ChangeScene>().addtime=caddtime;
			agobj.GetComponent<ChangeScene>().loadName = scenename;
			// The name must match the Find check above.
			agobj.name="changer";
			
		}
	}
}
