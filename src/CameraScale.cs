using UnityEngine;



public class CameraScale : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Overrides the screen's own ratio with about 5:3, whatever the device.
        GetComponent<Camera>().aspect = 1.66666f;

	}
	

}
