/*
 * Switches cameras while a collider tagged CarBody is inside this trigger. Normally it asks InGame
 * to turn the camera named CameraName on at entry and off at exit. With useFixedCamera it instead
 * plays a cheer and disables the component returned by GetCamera. Until exit, Update then places
 * that component's transform at cameraPoint each frame and aims it at the car.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public bool useFixedCamera = false;
    public Transform cameraPoint;
    public string CameraName = "Car1";
    Transform usecamera = null;



    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "CarBody")
        {
            if (!useFixedCamera)
            {
                InGame.single.SetCameraIndex(CameraName, 1f, true);
            }
            else
            {
                LANVOZASound.Single().Play2DSound("cheer", 1f, 1f, 0f, 0f);
                // Update drives the stored transform; clearing it on exit stops that.
                usecamera = InGame.single.GetCamera().transform;
                InGame.single.GetCamera().enabled = false;
            }
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "CarBody")
        {
            if (!useFixedCamera)
            {
                InGame.single.SetCameraIndex(CameraName, 1f, false);
            }
            else
            {
                InGame.single.GetCamera().enabled = true;
                usecamera = null;
            }
        }
    }

    void Update()
    {
        // Runs only between a fixed-camera entry and exit, because usecamera is null at all other
        // times.
        if (useFixedCamera && usecamera)
        {
            usecamera.transform.position = cameraPoint.position;
            usecamera.LookAt(InGame.single.GetCarInput().transform);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Marks cameraPoint in the editor even when the object is not selected.
        Gizmos.DrawSphere(cameraPoint.position, 0.3f);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(cameraPoint.position, 0.3f);

        Gizmos.color = new Color(1f, 1f, 0F, 0.5F);
        Gizmos.DrawCube(transform.position + GetComponent<BoxCollider>().center, GetComponent<BoxCollider>().size);
    }
}
