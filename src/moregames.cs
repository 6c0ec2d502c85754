using UnityEngine;

public class moregames : MonoBehaviour {

	public GameObject moregamesbtn;
	
	
	
	public void OnPress()
	{
		print(" More games!");
		#if UNITY_ANDROID
		try
		{
			Application.OpenURL("market://search?q=pub:JalbeRex");
		}
		
		catch
		{
			Application.OpenURL("https://play.google.com/store/apps/developer?id=JalbeRex");
		}
		#endif
	}

}
