/*
 * Tyre obstacle that reacts to the car only once. A lone tyre reports its score and slows the car
 * itself, while a grouped tyre hands this to its parent ItemGroups. Either way, it is then flung
 * along the car's velocity with a random 10–20 push, random spin and a mass of 1.
 */
using UnityEngine;

public class Tyre : ToBreakItem {
    public bool isInGroup;
    private ItemGroups groupParent;
    public string sound = "TypeHit";
	// Use this for initialization
	void Start () {
	    // Grouped tyres must sit under a parent with an ItemGroups component, or groupParent stays
	    // null.
	    if (isInGroup)
        {
            groupParent = transform.parent.GetComponent<ItemGroups>();
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        if (isHit)
        {
            return;
        }
        if (InGame.single.IsChildOfCar(collision.collider.transform))
        {

            if (!isInGroup)
            {
                InGame.single.DestroyItem(score, nosValue, point, breakInfo);
                ReduceCarSpeed();
            }
            else
            {
                groupParent.Break();
            }
            // Set before the launch, so later contacts with the flying tyre are ignored.
            isHit = true;

            GetComponent<Rigidbody>().velocity = InGame.single.GetCarInput().GetComponent<Rigidbody>().velocity + (InGame.single.GetCarInput().GetComponent<Rigidbody>().velocity.normalized) * Random.Range(10f, 20f);
            GetComponent<Rigidbody>().maxAngularVelocity = 100;
            GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(10, 20), Random.Range(10, 20), Random.Range(10, 20));
            LANVOZASound.Single().PlaySound(sound,transform.position,InGame.single.GetCarInput().transform,1,1);
            GetComponent<Rigidbody>().mass = 1;
        }
    }
}
