/*
 * Calls InGame.single.AddOutSide when a CarBody-tagged collider enters this trigger and
 * ReduceOutSide when it leaves, logging each event.
 */
using UnityEngine;

public class OutSideTriger : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "CarBody")
        {
            InGame.single.AddOutSide();
            Debug.Log("outside");
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "CarBody")
        {
            InGame.single.ReduceOutSide();
            Debug.Log("inside");
        }
    }
}
