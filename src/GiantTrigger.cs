/*
 * Marks one hit on the parent Giant the first time the car enters this trigger, then removes this
 * trigger.
 */
using UnityEngine;

public class GiantTrigger : MonoBehaviour {
    Giant giant;
    bool hasuse = false;
	// Use this for initialization
	void Start () {
        giant = transform.parent.GetComponent<Giant>();
	}
	
    void OnTriggerEnter(Collider other) {
        if (hasuse) {
            return;
        }
        if (InGame.single.IsChildOfCar(other.transform)) {
            // Set first because Destroy waits until frame end.
            hasuse = true;
            Destroy(gameObject);
            giant.GiantAdd();
        }
    }
}
