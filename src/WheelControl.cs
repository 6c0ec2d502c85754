/*
 * Holds one wheel's tuning, its collider and visual transform, and its ground particle effects.
 * SetPar and ResetToNomarl choose which effect is current as the surface changes.
 */
using UnityEngine;

[System.Serializable]
public class WheelControl
{
    //是否产生尘土
    [SerializeField]
    public bool raiseDust;

    //当前车轮所在地面
    [SerializeField]
    public Ground nowGround;

    [SerializeField]
    public WheelCollider Collider;

    //地面特效
    [SerializeField]
    public ParticleSystem wheelGtoundEffect;

    //地面的所有特效
    [SerializeField]
    public ParticleSystem[] wheelGtoundEffectList;

    //地面摩擦力记录 回到初始值
    [SerializeField]
    public WheelFrictionCurve oldWheelFrictionCurve;

    [SerializeField]
    public float boostTorque;

    [SerializeField]
    public Transform Transform;

    [SerializeField]
    public float Rotation;

    [SerializeField]
    public float SteerAngle;

    //高速转弯角度
    public float hightSpeedSteerAngle;

    [SerializeField]
    public float Torque;

    //是否有转弯系统
    [SerializeField]
    public bool HasSteering;

    [SerializeField]
    public bool HasTorque;

    [SerializeField]
    public bool HasEBrake;

    //轮胎位置记录
    public float oldLocalWheelPositionY;

    public WheelControl() { }

    /// <summary>
    /// Selects the effect whose object name matches; Initialize gives instances their prefab names.
    /// With no match it falls back to the first effect.
    /// </summary>
    public void SetPar(string parName,bool isRaiseDust = false)
    {
        for (int i = 0; i < wheelGtoundEffectList.Length; i++)
        {
            if (wheelGtoundEffectList[i].name == parName)
            {
                wheelGtoundEffect = wheelGtoundEffectList[i];
                raiseDust = isRaiseDust;
                return;
            }
        }
        ResetToNomarl();
    }
    //设置正常轮子表现
    public void ResetToNomarl()
    {
        // Returning early when the first effect is already current keeps its emission as it is.
        // The list must not be empty.
        if(wheelGtoundEffect == wheelGtoundEffectList[0])
        {
          return;
        }

        for(int i = 0; i < wheelGtoundEffectList.Length; i++)
        {
            wheelGtoundEffectList[i].enableEmission = false;
        }
        raiseDust = SceneDate.single.raiseDust;
        wheelGtoundEffect = wheelGtoundEffectList[0];
    }
}
