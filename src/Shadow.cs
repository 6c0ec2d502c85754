/*
 * After each frame's movement, places this object at a fixed world offset from target, laid flat
 * and matching only its yaw.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

    public Transform target;
    public Vector3 offset;

    // Use this for initialization
    void Start () {
	
	}

    void LateUpdate()
    {
        transform.position = target.position + offset;
        transform.eulerAngles = new Vector3(90, target.eulerAngles.y, 0);
    }
	
}
