/*
 * Swaps the renderer's main texture between p0 and p1 every changeTime seconds, because
 * ChangeTexture schedules itself again through Invoke after each swap.
 */
using UnityEngine;

public class PeopleStage : MonoBehaviour {
	public Texture p0;
	public Texture p1;

	private int nowIndex;
	public float changeTime = 0.1f;

	void Start () {
		Invoke("ChangeTexture",changeTime);
	}

	void ChangeTexture(){
		if (nowIndex == 0) {
			GetComponent<Renderer>().material.SetTexture("_MainTex",p0);
			nowIndex = 1;
		}else{
			GetComponent<Renderer>().material.SetTexture("_MainTex",p1);
			nowIndex = 0;
		}
		Invoke("ChangeTexture",changeTime);
	}

}
