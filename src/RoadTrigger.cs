/*
 * Registers itself with InGame when a CarBody-tagged collider enters and asks InGame to remove a
 * road trigger when it leaves.
 */
using UnityEngine;

public class RoadTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "CarBody")
        {
            InGame.single.AddNewRoadTrigger(this);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "CarBody")
        {
            InGame.single.RemoveRoadTrigger();
        }
    }
}
