/*
 * Obstacle that plays a hit sound and slows the car by speed on every physical contact with the
 * car. It has no hit guard, so repeated contacts each slow the car again.
 */
using UnityEngine;

public class SubSpeedItem : ToBreakItem {
    public float speed = 10;
	// Use this for initialization
	void Start () {
	    
	}

    void OnCollisionEnter(Collision collision)
    {
        if (InGame.single.IsChildOfCar(collision.collider.transform))
        {
            LANVOZASound.Single().PlaySound("carbodyHit", this.transform.position, transform, 1, 1);
            InGame.single.SubCarSpeed(speed);
        }
    }
}
