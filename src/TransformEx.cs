using UnityEngine;

// Transform shortcuts, called as extensions or as plain static methods.
public static class TransformEx
{
    // Moves the position a step toward target (rate 0..1 of the way).
    public static void LerpPosition(this Transform transform, Vector3 target, float rate)
    {
        transform.position = Vector3.Lerp(transform.position, target, rate);
    }

    // The world position with y replaced.
    public static Vector3 GetPositionByChangeY(this Transform transform, float y)
    {
        Vector3 p = transform.position;
        p.y = y;
        return p;
    }

    // Replaces the z of the world euler angles (e.g. 0 takes the roll away).
    public static void SetRZ(this Transform transform, float z)
    {
        Vector3 e = transform.eulerAngles;
        e.z = z;
        transform.eulerAngles = e;
    }

    // Replaces the y of the world position.
    public static void SetPY(this Transform transform, float y)
    {
        transform.position = transform.GetPositionByChangeY(y);
    }
}
