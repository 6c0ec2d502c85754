/*
 * Shows the tip numbered index the first time the car enters this trigger. isUse blocks any
 * repeat.
 */
using UnityEngine;

public class TutorialCube : MonoBehaviour {
    public int index;
    public bool isUse = false;
    void Start() {

    }
    void OnTriggerEnter(Collider other) {
        if (isUse) {
            return;
        }
        if (InGame.single.IsChildOfCar(other.transform)) {
            isUse = true;
            InGame.single.ui.ShowTips(index);
        }
    }
}
