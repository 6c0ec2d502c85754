using UnityEngine;

public class CAR : MonoBehaviour
{
    public bool fix;
    public float dis = 10;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (fix)
        {
            // Steps at most 20 degrees per second toward a yaw of 180, keeping the current pitch
            // and roll.
            Quaternion targetv = Quaternion.RotateTowards(transform.rotation,Quaternion.Euler(transform.eulerAngles.x, 180, transform.eulerAngles.z),20*Time.deltaTime);

            // Within half a degree of 180 the spin is zeroed instead.
            if (Mathf.Abs(transform.eulerAngles.y - 180) > 0.5f)
            {
                // The step of this frame as a turn about one axis, in radians per second.
                float angle; Vector3 axis;
                (targetv * Quaternion.Inverse(transform.rotation)).ToAngleAxis(out angle, out axis);
                if (angle > 180) angle -= 360;
                GetComponent<Rigidbody>().angularVelocity = axis * angle * Mathf.Deg2Rad / Time.deltaTime;
            }
            else
            {
                GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            }
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            fix = true;
        }
        if (Input.GetKeyUp(KeyCode.H))
        {
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero; fix = false;
        }
    }
}
