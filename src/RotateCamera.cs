using UnityEngine;

public class RotateCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns about the vertical axis at ten degrees per second, independent of frame rate.
        transform.Rotate(new Vector3(0, 10f * Time.deltaTime, 0));
	}
}
