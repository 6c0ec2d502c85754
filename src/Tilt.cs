/*
 * Carries the car on this object through a tilt. StartTilt makes the car a kinematic child of this
 * object, rotates to the given angles with Z forced to 50, then chains endless Z shakes. While
 * tilting, Update moves toward height y, holds the car's throttle at -1 and pushes forward 25
 * units per second. StopTilt restores the parenting and physics.
 */
using UnityEngine;
using DG.Tweening;

public class Tilt : MonoBehaviour
{

    bool Tilting = false;
    Vector3 rotate;
    float y;
    public float shakeValue = 5;

    public void StartTilt(Vector3 trotate, float ty)
    {

        // eulerAngles.z reads from 0 to 360, so a lean of -20 degrees reads 340 and passes; only
        // values below 40 are rejected.
        if (InGame.single.GetCarInput().transform.eulerAngles.z < 40)
        {
            return;
        }

        Tilting = true;
        rotate = trotate;
        y = ty;

        // Detached first because it normally sits under the car, as StopTilt restores, and the car
        // is about to become its child.
        transform.parent = null;
        InGame.single.GetCarInput().transform.parent = transform;
        InGame.single.GetCarInput().SetKinematic();

        Vector3 newrota = trotate;
        newrota.z = 50f;

        transform.DORotate(newrota, 0.5f).SetEase(Ease.OutBack).OnComplete(StartShake);
    }

    /// <summary>
    /// Killing the tweens also ends the FreashShake rescheduling; the parenting is then swapped
    /// back the other way.
    /// </summary>
    public void StopTilt()
    {
        Tilting = false;
        transform.DOKill();
        InGame.single.GetCarInput().transform.parent = null;
        transform.parent = InGame.single.GetCarInput().transform;
        InGame.single.GetCarInput().SetNoKinematic();
    }

    void StartShake()
    {
        // Two yoyo loops tilt 5 degrees and back, after which FreashShake continues with
        // shakeValue.
        transform.DORotate(new Vector3(0, 0, -5), 0.5f, RotateMode.LocalAxisAdd).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(FreashShake);
    }

    void FreashShake()
    {
        // Calls itself on completion, so the shake keeps going until StopTilt kills the tween.
        transform.DORotate(new Vector3(0, 0, -shakeValue), 0.5f, RotateMode.LocalAxisAdd).SetLoops(4, LoopType.Yoyo).SetEase(Ease.InOutSine).OnComplete(FreashShake);
    }

    void Update()
    {
        if (Tilting)
        {
            transform.LerpPosition(transform.GetPositionByChangeY(y), 3f * Time.deltaTime);
            InGame.single.GetCarInput().GetVehicleController().throttle = -1f;
            // Translate works in local space by default, so the push follows this object's tilted
            // forward axis.
            transform.Translate(0, 0, 25f * Time.deltaTime);

        }
    }

}
