/*
 * Spins this object endlessly with two linear 5 s tweens that add 360 degrees about the world Y
 * and Z axes. Update also overwrites the rigidbody's angular velocity along the local right axis
 * every frame.
 */
using UnityEngine;
using DG.Tweening;

public class TestRoata : MonoBehaviour
{

    void Start()
    {
        transform.DORotate(new Vector3(0,360,0), 5f, RotateMode.WorldAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
        transform.DOLocalRotate(new Vector3(0, 0, 360), 5f, RotateMode.WorldAxisAdd).SetLoops(-1).SetEase(Ease.Linear);

    }

    void Update()
    {
        gameObject.GetComponent<Rigidbody>().angularVelocity = transform.right * 10 * Time.deltaTime;


    }
}
