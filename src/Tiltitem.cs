/*
 * Trigger that asks InGame to start a tilt from its rotation, yPosition, isleft, distance and
 * speed whenever any collider enters, with no tag check. In the editor, a red gizmo line shows
 * distance along its forward axis.
 */
using UnityEngine;

public class Tiltitem : MonoBehaviour {
    public bool isleft = true;
    public float distance = 10;
    public float speed = 10;
    public float yPosition = 0.1f;
    public float nosValue = 1;
    public int score = 10;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnTriggerEnter(Collider other)
    {
        InGame.single.StartTilt(transform.eulerAngles, yPosition, isleft, distance, speed);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * distance);
    }
}
