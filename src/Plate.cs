/*
 * Breakable item built from child rigid bodies. The first time part of the car enters its trigger,
 * BreakBody reports the score to InGame, removes the root body and plays the hit sound. It then
 * throws every fragment along the car's velocity with random spin, turns off its own colliders and
 * slows the car.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Plate : ToBreakItem {

    public Rigidbody[] bodys;
    public bool isBreak = false;
    [Header("破坏脆片最大的旋转速度")]
    public float maxAngleSpeed = 50;
    [Header("破坏脆片飞出去的最大速度")]
    public float maxSpeed = 30f;
    public string sound = "MetalHit";

    // Use this for initialization
    void Start()
    {
        bodys = transform.GetComponentsInChildren<Rigidbody>();
        // Sleeping the root body keeps the intact plate still until it breaks.
        GetComponent<Rigidbody>().Sleep();
    }

    private void BreakBody()
    {
        if (gameObject.GetComponent <SwiftShadow>())
        {
            gameObject.GetComponent<SwiftShadow>().enabled = false;
        }
        InGame.single.DestroyItem(score, nosValue, point, breakInfo);
        Destroy(GetComponent<Rigidbody>());
        LANVOZASound.Single().PlaySound(sound, transform.position, transform, 1, 1);
        isBreak = true;
        for (int i = 0; i < bodys.Length; i++)
        {
            bodys[i].isKinematic = false;
            bodys[i].GetComponent<Collider>().enabled = true;
            // Raised so spins of up to maxAngleSpeed per axis are not cut off by Unity's lower
            // default cap.
            bodys[i].maxAngularVelocity = 100;
            // A car moving at 20 with a random 15 gives the fragment a speed of 35 along the car's
            // direction.
            bodys[i].velocity = InGame.single.GetCarInput().GetComponent<Rigidbody>().velocity + InGame.single.GetCarInput().GetComponent<Rigidbody>().velocity.normalized * Random.Range(10, maxSpeed);
            bodys[i].angularVelocity = new Vector3(Random.Range(10, maxAngleSpeed), Random.Range(10, maxAngleSpeed), Random.Range(10, maxAngleSpeed));
        }

        // Turning these off means the whole plate no longer blocks or triggers once only fragments
        // remain.
        Collider[] all = GetComponents<Collider>();
        for (int i = 0; i < all.Length; i++)
        {
            all[i].enabled = false;
        }

        ReduceCarSpeed();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isBreak)
        if (InGame.single.IsChildOfCar(other.transform))
        {
            BreakBody();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
    }
}
