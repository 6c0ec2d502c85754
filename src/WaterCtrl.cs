/*
 * Water volume. Each frame it sends the car back to the save point once the car is more than 10
 * units below this object. Any collider entering the trigger plays a water sound and a splash
 * placed under the entrant at the water's height.
 */
using UnityEngine;

public class WaterCtrl : MonoBehaviour {
    public ParticleSystem par;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (InGame.single.GetCarInput().transform.position.y < transform.position.y - 10)
        {
            InGame.single.BackSavePoint();
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other)
        {
            LANVOZASound.Single().PlaySound("water", other.transform.position, transform);
            par.transform.position = other.transform.position;
            par.transform.SetPY(transform.position.y);
            par.Play();
        }
    }
}
