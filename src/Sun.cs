/*
 * Every frame, follows target on x and z with the position offset, keeping its own height.
 */
using UnityEngine;

public class Sun : MonoBehaviour {

	public Transform target;

	public Vector3 position;

	void Start () {
	
	}

	void Update () {
		transform.position= new Vector3 (target.position.x + position.x, transform.position.y, target.position.z + position.z);
	}
}
