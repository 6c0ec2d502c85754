/*
 * When any part of the car enters this trigger, the car is stopped before InGame.Finish runs.
 */
using UnityEngine;

public class FinishDoor : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (InGame.single.IsChildOfCar(other.transform))
        {
            InGame.single.GetCarInput().StopCar();
            InGame.single.Finish();
        }
    }
}
