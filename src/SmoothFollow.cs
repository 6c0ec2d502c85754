using UnityEngine;

/// <summary>
/// The race camera. Each view is a Transform in cameraIndexs named after the view ("Car0", "InAir",
/// "CarBoost", "CarDrifting", "Pause", the CameraTrigger names); only its local values are read:
/// localPosition is the camera offset and localRotation the camera rotation, both in the target's frame.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public bool isFollow = true;
    public bool useTimeScale = true;
    public Transform[] cameraIndexs;
    public string nowIndex = "Car0";
    public float speed = 1;
    // Fraction of the way per second (times speed) the camera closes toward its view.
    public float damping = 5;
    public float shakeRange = 0.1f;
    public bool isShaking;

    Transform view;
    bool useRotate = true;
    Quaternion frozen = Quaternion.identity;
    Vector3 shakeOffset;

    void Start()
    {
        SetCameraIndex(nowIndex, speed);
        // The first placement is at once; later moves are smoothed.
        if (target)
        {
            transform.rotation = target.rotation * (view ? view.localRotation : Quaternion.identity);
            transform.position = target.position + target.rotation * (view ? view.localPosition : new Vector3(0, 3, -7));
        }
    }

    /// <summary>
    /// An unknown name keeps the current view; the speed is taken either way.
    /// </summary>
    public void SetCameraIndex(string cname, float tspeed)
    {
        speed = tspeed;
        if (cameraIndexs == null)
            return;
        foreach (Transform t in cameraIndexs)
        {
            if (t && t.name == cname)
            {
                view = t;
                nowIndex = cname;
                return;
            }
        }
    }

    /// <summary>
    /// During a stunt the camera keeps only the car's heading (yaw) from this moment on.
    /// </summary>
    public void SetNoUseRotate()
    {
        if (useRotate && target)
            frozen = Quaternion.Euler(0, target.eulerAngles.y, 0);
        useRotate = false;
    }

    public void SetUseRotate()
    {
        useRotate = true;
    }

    public void ShakeCamera()
    {
        isShaking = true;
    }

    public void StopShakeCamera()
    {
        isShaking = false;
        transform.position -= shakeOffset;
        shakeOffset = Vector3.zero;
    }

    void LateUpdate()
    {
        if (!isFollow || !target)
            return;
        float dt = useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime;
        Quaternion frame = useRotate ? target.rotation : frozen;
        Vector3 offset = view ? view.localPosition : new Vector3(0, 3, -7);
        Quaternion rot = view ? view.localRotation : Quaternion.identity;
        float t = Mathf.Clamp01(damping * speed * dt);
        Vector3 pos = Vector3.Lerp(transform.position - shakeOffset, target.position + frame * offset, t);
        transform.rotation = Quaternion.Slerp(transform.rotation, frame * rot, t);
        shakeOffset = isShaking && dt > 0
            ? new Vector3(Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange))
            : Vector3.zero;
        transform.position = pos + shakeOffset;
    }
}
