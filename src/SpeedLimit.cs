/*
 * Trigger that calls InGame.SubCarSpeed with speedLimit when a CarBody-tagged collider enters.
 */
using UnityEngine;

public class SpeedLimit : MonoBehaviour {
    public float speedLimit = 40;
	
	void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "CarBody")
        {
            InGame.single.SubCarSpeed(speedLimit);
        }
    }
}
