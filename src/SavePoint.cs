/*
 * When a collider tagged CarBody enters this trigger, it passes savePoint to
 * InGame.single.SetSavePoint.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour {

	public Transform savePoint;

	void Start () {
	
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag == "CarBody") {
			InGame.single.SetSavePoint(savePoint);
		}
	}

}
