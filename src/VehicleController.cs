/*
 * Drives a Rigidbody vehicle through a list of wheel entries. Each frame it sets every
 * WheelCollider's motor torque, brake torque, steer angle and sideways friction, and moves the
 * visual wheel transforms to match their colliders. Update runs chassis lean, per-wheel driving,
 * in-air rotation, wheel alignment with surface detection and dust, speed-bonus summing, direct
 * yaw on steering, sound and the ground and drift timers. FixedUpdate caps horizontal speed
 * against a target that eases toward the normal or boost limit. Drift, boost and heading
 * correction are switched through public fields and methods. Initialize must succeed first, and
 * the static scratch fields are shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
public class VehicleController : MonoBehaviour
{
    /// <summary>
    /// This class only checks this name in Initialize and never reads the axis itself; an empty
    /// name skips the check.
    /// </summary>
    [SerializeField]
    public string ThrottleAxisName = "Vertical";

    [SerializeField]
    public string SteeringAxisName = "Horizontal";

    [SerializeField]
    public string EBrakeButtonName = "Jump";

    /// <summary>
    /// Initialize trims this list to NumWheels and reads entries 0 to NumWheels-1, so the list must
    /// hold at least NumWheels entries.
    /// </summary>
    [SerializeField]
    public List<WheelControl> Wheels = new List<WheelControl>();

    //击中地面轮子数量
    public int hitGroundWheelCount = 0;

    //漂移保持时间
    public float driftingKeepTime = 0;

    //是否漂移中
    public bool drifting = false;

    //是否加速中
    public bool boost = false;

    //是否在竖直修正，为了让掉落落地后，车轮伸长
    public bool isRepairDirection = false;

    //车的加速方向
    public Vector3 repairDirnomal;

    //车最大速度减成
    public float maxSpeedOffset;

    //车最大速度
    public float boostTorque = 35;

    //加速最大速度
    public float boostMaxHorizontalVelocity = 30;

    //原地踏步时，车身绕y轴的低速转速
    public float lowSpeedYRotateSpeed = 2;

    //高速时，车身绕y轴的转速
    public float hightSpeedYRotateSpeed = 1;

    //高速时的角度
    public float hightSpeedsteerAngle = 10;

    //进入高速时的速度
    public float hightSpeedsteerAngleforSpeed = 20;

    //最大漂移速度下
    public float maxDriftingLowSpeed = 15;

    //漂移时要替换的摩擦力
    public float driftingStiffness = 0.005f;

    //漂移进入的最低速度
    public float driftingLowSpeed = 10;

    /// <summary>
    /// Motor torque is Torque times -throttle, so a throttle of -1 gives full positive torque.
    /// Engine sound also treats negative throttle as load.
    /// </summary>
    [SerializeField]
    public float throttle;

    /// <summary>
    /// Scales each steering wheel's angle and the direct yaw rate in Update; in the air it also
    /// yaws and rolls the body.
    /// </summary>
    [SerializeField]
    public float steering;

    /// <summary>
    /// Brake torque is EBrakePower times this, for wheels with HasEBrake; power 1000 with ebreak
    /// 0.5 gives 500.
    /// </summary>
    public float ebreak;

    /// <summary>
    /// Wheels beyond this count are removed in Initialize.
    /// </summary>
    [SerializeField]
    public int NumWheels;

    [SerializeField]
    public float EBrakePower;

    [SerializeField]
    public Vector3 CenterOfMass;

    [SerializeField]
    public bool HasInAirControl;

    [SerializeField]
    public float InAirYawSpeed;

    [SerializeField]
    public float InAirPitchSpeed;

    [SerializeField]
    public float InAirRollSpeed;

    [SerializeField]
    public bool LimitHorizontalVelocity;

    /// <summary>
    /// Base of the non-boost speed cap; engine pitch also divides the horizontal speed by it.
    /// </summary>
    [SerializeField]
    public float MaxHorizontalVelocity;

    /// <summary>
    /// False makes Update and FixedUpdate return at once.
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Smoothed chassis pitch in degrees, clamped to ±30 in Chassis.
    /// </summary>
    float horizontalLean = 0;

    /// <summary>
    /// Smoothed chassis roll in degrees, clamped to ±10 in Chassis.
    /// </summary>
    float verticalLean = 0;

    /// <summary>
    /// Written by AlignWheel for each grounded wheel in turn, so the last grounded wheel in the
    /// list decides it for the frame.
    /// </summary>
    bool playDrifSound = false;

    /// <summary>
    /// Assigned near the end of Update, so SoundCtrl still sees the previous frame's value and can
    /// detect the moment of landing.
    /// </summary>
    public bool isGround = false;

    float carBodyRotateBySpeed;

    // Start is called once before the first execute of Update after the MonoBehaviour is created
    void Start()
    {
        // Initialize runs before the center of mass is set, and the center of mass is applied even
        // if initialization fails.
        Initialize();
        if (!IsInitialized)
        {
            Debug.LogError(string.Format("VehicleController: There were problems initializing {0}. This class will not run.", gameObject.name));
        }

        GetComponent<Rigidbody>().centerOfMass = CenterOfMass;
    }

    /// <summary>
    /// False ignores CenterOfMass and moves the mass center to a fixed local point.
    /// </summary>
    public void SetCenterOfMass(bool useCenterOfMass=true)
    {
        if(useCenterOfMass)
        {
            GetComponent<Rigidbody>().centerOfMass = CenterOfMass;
        }
        else
        {
            //车开始震动
            GetComponent<Rigidbody>().centerOfMass = new Vector3(0, 0.5f, 0);
        }
    }

    /// <summary>
    /// Sets Torque on every wheel, including those with HasTorque false, since WheelUpdate applies
    /// Torque without checking that flag. boostTorque is left unchanged.
    /// </summary>
    public void ChangeTorque(float value)
    {
        for (int i = 0; i < Wheels.Count; i++)
        {
            Wheels[i].Torque = value ;
        }
    }

    //清除车轮所有烟雾
    public void ClearWheelPars()
    {
        // Stops only each wheel's current effect; the other effects in its list are left as they
        // are.
        for (int i = 0; i < Wheels.Count; i++)
        {
            Wheels[i].wheelGtoundEffect.enableEmission = false;
        }
    }

    // Called every 'n' seconds, where 'n' is the value in Time > Fixed Timestep in Project settings
    void FixedUpdate()
    {
        // A kinematic body ignores velocity writes, so the speed logic is skipped.
        if (!IsInitialized || GetComponent<Rigidbody>().isKinematic)
        {
            return;
        }
        // All speed capping, the drift floor and the high-speed flag update only happen here, so
        // with this off isHighSpeed stays false.
        if (LimitHorizontalVelocity)
        {

            // Stored in a field because SoundCtrl later uses this horizontal velocity for engine
            // pitch.
            currentVelocity = GetComponent<Rigidbody>().velocity;
            currentVelocity.y = 0;

            // While not drifting, the drift floor tracks the current speed up to
            // maxDriftingLowSpeed, so a drift keeps the entry speed: at 12 with a max of 15 the
            // floor is 12, and at 20 it is 15.
            if(!drifting)
            {
                //计算车当前漂移状态下可保持的两种最低速度的低速度
            driftingLowSpeed = currentVelocity.magnitude;
            if (driftingLowSpeed > maxDriftingLowSpeed)
            {
                driftingLowSpeed = maxDriftingLowSpeed;
            }

            }


            // Uses horizontal speed, whereas Update picks its yaw rate from the full velocity
            // magnitude.
            if (currentVelocity.magnitude > hightSpeedsteerAngleforSpeed)
            {
                isHighSpeed = true;
            }
            else
            {
                isHighSpeed = false;
            }

            //计算目标速度
            if (!boost)
            {
                // The cap moves at 30 units per second toward MaxHorizontalVelocity × (1 +
                // maxSpeedOffset). With 20 and an offset of 0.25 the target is 25, reached from 20
                // in about 1/6 s. In FixedUpdate, Time.deltaTime returns the fixed step.
                speedSave = Mathf.MoveTowards(speedSave, MaxHorizontalVelocity + maxSpeedOffset * MaxHorizontalVelocity, 30 * Time.deltaTime);
            }
            else
            {
                // The boost target uses the same formula on boostMaxHorizontalVelocity, for
                // example 30 × (1 + 0.25) = 37.5.
                speedSave = Mathf.MoveTowards(speedSave, boostMaxHorizontalVelocity + maxSpeedOffset * boostMaxHorizontalVelocity, 30 * Time.deltaTime);
            }

            //如果当前速度大于目标速度
            if (currentVelocity.sqrMagnitude > speedSave * speedSave)
            {
                //给定的速度有最大值
                currentVelocity.Normalize();
                // Keeps the direction and scales the horizontal length to exactly the current cap.
                currentVelocity *= speedSave;
                // The vertical speed is restored so that falling and jumping are never capped.
                currentVelocity.y = GetComponent<Rigidbody>().velocity.y;
                GetComponent<Rigidbody>().velocity = currentVelocity;
            }

            else
            {
                //如果车在漂移中速度比最小漂移速度还小，修正最低漂移速度
                if (drifting && currentVelocity.magnitude < driftingLowSpeed)
                {
                    // Keeps the vertical speed, as the clamp above does.
                    Vector3 driftVelocity = currentVelocity.normalized * driftingLowSpeed;
                    // Only the horizontal part is raised to the drift floor.
                    driftVelocity.y = GetComponent<Rigidbody>().velocity.y;
                    GetComponent<Rigidbody>().velocity = driftVelocity;
                }

                // Eases from throttle × 10 at rest to 0 at the cap. With throttle 1, speed 10 and
                // a cap of 20 this is 10 × (1 - 0.25) = 7.5.
                carBodyRotateBySpeed = throttle * 10 * (1 - currentVelocity.sqrMagnitude / (speedSave * speedSave));
            }
        }
    }

    /// <summary>
    /// Shared between FixedUpdate and SoundCtrl; it stays zero unless LimitHorizontalVelocity is
    /// on.
    /// </summary>
    Vector3 currentVelocity;

    /// <summary>
    /// Makes steering wheels use hightSpeedSteerAngle instead of SteerAngle.
    /// </summary>
    bool isHighSpeed = false;

    /// <summary>
    /// The static scratch values below are shared across all vehicles and only hold data within a
    /// single call.
    /// </summary>
    static Vector3 colliderCenterPoint;
    static RaycastHit raycastHit;
    static float maxWheelDistance;
    static float wheelDistance;
    /// <summary>
    /// Current speed cap, which eases toward the normal or boost limit; it starts at
    /// MaxHorizontalVelocity.
    /// </summary>
    float speedSave;
    static Vector3 wheelLocalPositionSave;
    static Vector3 wheeltargetPositionSave;
    static WheelHit wheelHit;
    static GameObject creatObj;
    /// <summary>
    /// WheelFrictionCurve is a struct, so a changed copy must be assigned back to the collider to
    /// take effect.
    /// </summary>
    static WheelFrictionCurve wheelfrictionCurve;
    /// <summary>
    /// Static loop counter that OnGround also uses, so OnGround must not be called inside a loop
    /// over index.
    /// </summary>
    static int index;
    static int wheelHitGroundCount;

    // Update is called once per frame
    void Update()
    {
        if (!IsInitialized)
            return;

        // The chassis lean uses angular velocity from before this frame's yaw override.
        Chassis();

        //计算扭转角度
        for (index = 0; index < Wheels.Count; index++)
        {
            // Torque, brake and steer angle are set before AlignWheel reads steerAngle to pose the
            // visual wheels.
            WheelUpdate(Wheels[index]);
        }

        //是否离地
        //在空中，车头做的一些转向
        if (HasInAirControl && !OnGround())
        {
            // Input rotates the transform directly rather than through forces: yaw from steering,
            // pitch from throttle and roll from steering.
            transform.Rotate(Vector3.down, -steering * InAirYawSpeed * Time.deltaTime, Space.Self);
            transform.Rotate(Vector3.right, throttle * InAirPitchSpeed * Time.deltaTime, Space.Self);
            transform.Rotate(Vector3.forward, -steering * InAirRollSpeed * Time.deltaTime, Space.Self);
        }

        //转向计算
        for (index = 0; index < Wheels.Count; index++)
        {
            // Also updates each wheel's surface, which the speed bonus below reads.
            AlignWheel(Wheels[index]);
        }

        // Sum of changePercent over all wheels with a surface; two wheels at 0.1 give 0.2, raising
        // the cap by 20%. A wheel keeps its last surface while airborne, because nowGround only
        // changes on a hit.
        maxSpeedOffset = 0;
        for (int i = 0; i < Wheels.Count; i++)
        {
            if (Wheels[i].nowGround != null)
            {
                //车最大速度增量
                maxSpeedOffset += Wheels[i].nowGround.changePercent;
            }
        }

        //进入转角的瞬间，车身会往转角相反的方向平移一定的距离
        Vector3 localAngularVelocity = transform.InverseTransformVector(GetComponent<Rigidbody>().angularVelocity);

        //是否有转弯角输入，漂移时无车身角度转向
        if (steering != 0 && !drifting)
        {

            //高速状态
            if (GetComponent<Rigidbody>().velocity.magnitude > hightSpeedsteerAngleforSpeed)
            {
                // Replaces only the local yaw rate with steering × rate and converts back to world
                // space, so pitch and roll spin are kept.
                if (hightSpeedYRotateSpeed != 0 && !GetComponent<Rigidbody>().isKinematic)
                {
                    localAngularVelocity.y = steering * hightSpeedYRotateSpeed;
                    localAngularVelocity = transform.TransformVector(localAngularVelocity);
                    GetComponent<Rigidbody>().angularVelocity = localAngularVelocity;
                }
            }

            //低速
            else
            {
                // Below the high-speed threshold the same override uses the low-speed rate.
                if (lowSpeedYRotateSpeed != 0 && !GetComponent<Rigidbody>().isKinematic)
                {
                    localAngularVelocity.y = steering * lowSpeedYRotateSpeed;
                    localAngularVelocity = transform.TransformVector(localAngularVelocity);
                    GetComponent<Rigidbody>().angularVelocity = localAngularVelocity;
                }
            }

        }

        // Runs before isGround is refreshed, so the landing check in SoundCtrl compares the last
        // frame with this one.
        SoundCtrl();


        isGround = OnGround();

        // Leaving the ground always ends a drift.
        if (!isGround)
        {
            //原地旋转无关漂移
            drifting = false;
        }

        //漂移保持时间
        if (driftingKeepTime > 0)
        {
            // AlignWheel also lowers this timer for each grounded, non-slipping wheel.
            driftingKeepTime -= Time.deltaTime;
        }
    }

    //对轮子处理
    void AlignWheel(WheelControl wheel)
    {
        // A wheel without a visual transform also skips surface detection and effects.
        if (wheel.Transform == null)
        {
            return;
        }
        //轮子转动
        wheel.Collider.GetGroundHit(out wheelHit);

        // Full suspension plus radius is the default, which leaves the visual wheel fully extended
        // when the raycast misses.
        wheelDistance = maxWheelDistance = wheel.Collider.suspensionDistance + wheel.Collider.radius;
        // World-space center of the collider, used both as the ray origin and as the base of the
        // wheel position.
        colliderCenterPoint = wheel.Collider.transform.TransformPoint(wheel.Collider.center);
        //删除过小的重力影响
        if (wheel.Collider.isGrounded && Physics.Raycast(colliderCenterPoint, -wheel.Collider.transform.up, out raycastHit, maxWheelDistance, ~((1 << 8) | (1 << 9) | (1 << 12) | (1 << 14))))
        {
            // The ray skips layers 8, 9, 12 and 14 and only runs while the collider reports
            // ground.
            wheelDistance = raycastHit.distance;
        }

        //检测车轮的地面
        if (wheelHit.collider != null)
        {
            // The Ground component is looked up only when the contact object changes, which avoids
            // a lookup and an effect switch each frame.
            if (wheelHit.collider.gameObject.tag == "Ground")
            {
                if (wheel.nowGround == null)
                {
                    //设置当前车轮地面
                    wheel.nowGround = wheelHit.collider.gameObject.GetComponent<Ground>();
                    // Chooses the effect named by the surface and its dust setting.
                    wheel.SetPar(wheel.nowGround.parName, wheel.nowGround.raiseDust);
                }
                else if (wheel.nowGround.gameObject != wheelHit.collider.gameObject)
                {
                    //设置当前车轮地面
                    wheel.nowGround = wheelHit.collider.gameObject.GetComponent<Ground>();
                    wheel.SetPar(wheel.nowGround.parName, wheel.nowGround.raiseDust);
                }
            }

            else
            {
                //非地形不现实问题
                wheel.nowGround = null;
                // A contact without the Ground tag clears the surface, so it adds no speed bonus,
                // and resets the effect.
                wheel.ResetToNomarl();
            }
        }

        //速度
        wheel.Rotation += wheel.Collider.rpm * Time.deltaTime * 6;
        wheelLocalPositionSave = wheel.Transform.localPosition;
        // The visual wheel center sits one radius above the contact. With suspension 0.3, radius
        // 0.4 and a hit at 0.5, it lands 0.1 below the collider center.
        wheeltargetPositionSave = colliderCenterPoint - wheel.Collider.transform.up * (wheelDistance - wheel.Collider.radius);

        wheel.Transform.position = wheeltargetPositionSave;

        // Rotation grows by rpm × 6 degrees per second (rpm × 360 / 60). The spin and the steer
        // angle are composed on the collider's orientation.
        wheel.Transform.rotation = wheel.Collider.transform.rotation* Quaternion.Euler(wheel.Rotation, wheel.Collider.steerAngle, 0);

        // Contact data is only meaningful while grounded; otherwise emission is switched off.
        if (wheel.Collider.isGrounded)
        {
            //车漂移时
            if (System.Math.Abs(wheelHit.sidewaysSlip) > 2.0f)
            {
                //是否显示地面尘土
                if (wheel.wheelGtoundEffect != null)
                {
                    // Sideways slip above 2 counts as drifting: the current effect emits at the
                    // contact point, facing against the slip direction.
                    wheel.wheelGtoundEffect.enableEmission = true;
                    wheel.wheelGtoundEffect.transform.position = wheelHit.point;
                    wheel.wheelGtoundEffect.transform.forward = - wheelHit.sidewaysDir;
                }

                // Turns the drift sound on for this frame, unless a later wheel resets it.
                playDrifSound = true;
            }
            else
            {
                //在车超过车速限制时，持续一段时间后关闭漂移模式
                driftingKeepTime -= Time.deltaTime;
                // With four grounded wheels that are not slipping, the timer drops about five
                // times as fast as real time once Update's own decrement is added, so 3 s lasts
                // roughly 0.6 s.
                if(driftingKeepTime <=0)
                {
                    drifting = false;
                }

                //是否显示地面尘土
                if (wheel.raiseDust)
                {
                    // Forward slip above 0.2 on a dusty surface shows dust facing against the
                    // forward direction.
                    if (Mathf.Abs(wheelHit.forwardSlip) > 0.2f)
                    {
                        wheel.wheelGtoundEffect.enableEmission = true;
                        wheel.wheelGtoundEffect.transform.position = wheelHit.point;
                        wheel.wheelGtoundEffect.transform.forward = -wheelHit.forwardDir;
                    }
                    else
                    {
                        wheel.wheelGtoundEffect.enableEmission = false;
                    }
                }
                else
                {
                    // Without dust the effect is switched off; the null check guards against
                    // wheels with no effect.
                    if (wheel.wheelGtoundEffect != null)
                    {
                        wheel.wheelGtoundEffect.enableEmission = false;
                    }
                }

                // Grounded wheels that are not sliding clear the drift sound flag.
                playDrifSound = false;
            }
        }
        else
        {
            //不是行走在墙体上关闭效果
            if (wheel.wheelGtoundEffect != null)
            {
                // An airborne wheel stops emitting.
                wheel.wheelGtoundEffect.enableEmission = false;
            }
        }
    }

    //初始化
    void Initialize()
    {
        // Assumes success; any failed check below sets this to false.
        IsInitialized = true;
        // The speed cap starts at the normal limit, so FixedUpdate eases from here.
        speedSave = MaxHorizontalVelocity;

        //如果轮子数量大于可操作轮子数量，删除大于的
        if (NumWheels < Wheels.Count)
        {
            // Drops extra entries so that every later loop covers only NumWheels wheels.
            Wheels.RemoveRange(NumWheels, Wheels.Count - NumWheels);
            Wheels.TrimExcess();
        }

        var hasThrottle = !string.IsNullOrEmpty(ThrottleAxisName);
        var hasSteering = !string.IsNullOrEmpty(SteeringAxisName);
        var hasEBrake = !string.IsNullOrEmpty(EBrakeButtonName);
        var hasTorque = false;
        var hasSteeringAngles = false;
        // Any one non-zero in-air speed counts as having in-air speeds.
        var hasInAirSpeed = InAirYawSpeed != 0 || InAirPitchSpeed != 0 || InAirRollSpeed != 0;

       

        // An optional child named "Body" becomes the chassis that Chassis leans.
        if (transform.Find("Body"))
        {
            chassis = transform.Find("Body").gameObject;
        }

        if (hasThrottle)
        {
            try
            {
                // Input.GetAxis throws for a name not set up in the Input Manager, which marks
                // initialization as failed.
                Input.GetAxis(ThrottleAxisName);
            }
            catch
            {
                Debug.LogError(string.Format("VehicleController: {0}'s throttle axis ({1}) is not a valid axis name.", gameObject.name,
                                             ThrottleAxisName));
                IsInitialized = false;
            }
        }

        if (hasSteering)
        {
            try
            {
                Input.GetAxis(SteeringAxisName);
            }
            catch
            {
                Debug.LogError(string.Format("VehicleController: {0}'s steering axis ({1}) is not a valid axis name.", gameObject.name,
                                             SteeringAxisName));
                IsInitialized = false;
            }
        }

        if (hasEBrake)
        {
            try
            {
                // The e-brake button is checked through GetAxis too.
                Input.GetAxis(EBrakeButtonName);
            }
            catch
            {
                Debug.LogError(string.Format("VehicleController: {0}'s e-brake button ({1}) is not a valid button name.", gameObject.name,
                                             EBrakeButtonName));
                IsInitialized = false;
            }
        }

        // Reads Wheels by index up to NumWheels, so the list must be that long; the trim above
        // only handles the longer case.
        for (index = 0; index < NumWheels; index++)
        {
            WheelControl wheel = Wheels[index];

            if (wheel.HasTorque)
            {
                if (wheel.Torque != 0)
                {
                    hasTorque = true;
                }
                else
                {
                    Debug.LogWarning(string.Format("VehicleController: {0}'s wheel #{1} is set to have torque but no torque value.",
                                                    gameObject.name, index + 1));
                }
            }

            if (wheel.HasSteering)
            {
                if (wheel.SteerAngle != 0)
                {
                    // Only steering wheels with a non-zero SteerAngle receive the controller's
                    // high-speed angle; for the others it stays at its serialized value.
                    wheel.hightSpeedSteerAngle = hightSpeedsteerAngle;
                    hasSteeringAngles = true;
                }
                else
                {
                    Debug.LogWarning(string.Format("VehicleController: {0}'s wheel #{1} is set to have steering but no steer angle.",
                                                    gameObject.name, index + 1));
                }
            }

            if (wheel.Transform == null)
            {
                Debug.LogWarning(string.Format("VehicleController: {0}'s wheel #{1} does not have an object.",
                                                gameObject.name, index + 1));
            }
            // A missing collider fails initialization, since every frame method uses it.
            if (wheel.Collider == null)
            {
                Debug.LogError(string.Format("VehicleController: {0}'s wheel #{1} does not have a wheel collider.", gameObject.name,
                                              index + 1));
                IsInitialized = false;
            }
            else
            {
                // Effects, the friction snapshot and boost torque are only set up when the scene
                // object exists.
                if (SceneDate.single)
                {
                    //每个轮子都增加一个特效

                    ParticleSystem[] pars = new ParticleSystem[SceneDate.single.wheelGtoundEffects.Length];

                    for (int i = 0; i < SceneDate.single.wheelGtoundEffects.Length; i++)
                    {
                        //添加效果
                        creatObj = (GameObject)Instantiate(SceneDate.single.wheelGtoundEffects[i]);
                        creatObj.name = SceneDate.single.wheelGtoundEffects[i].name;
                        // Each effect is parented at the wheel collider's origin, and AlignWheel
                        // moves it to the contact point.
                        creatObj.transform.parent = wheel.Collider.gameObject.transform;
                        creatObj.transform.localEulerAngles = Vector3.zero;
                        creatObj.transform.localPosition = Vector3.zero;
                        pars[i] = creatObj.GetComponent<ParticleSystem>();
                        // Each system is started and then has emission turned off, so the
                        // per-frame code can show it just by toggling enableEmission.
                        pars[i].Play();

                        pars[i].enableEmission = false;
                    }

                    wheel.wheelGtoundEffectList = pars;

                    //重置 轮胎效果

                    //产生沙子的地面情况
                    wheel.ResetToNomarl();

                    // This snapshot is the curve that WheelUpdate restores on every frame without
                    // a drift, so later edits to sideways friction do not last.
                    wheel.oldWheelFrictionCurve = wheel.Collider.sidewaysFriction;
                    // Every wheel gets the same boost torque, whatever its HasTorque flag.
                    wheel.boostTorque = boostTorque;
                }
            }
        }

        // These consistency checks only log warnings and do not change IsInitialized.
        if (hasThrottle && !hasTorque)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has a throttle axis but no wheels with torque.", gameObject.name));
        }
        if (!hasThrottle && hasTorque)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has wheels with torque but no throttle axis.", gameObject.name));
        }
        if (hasSteering && !hasSteeringAngles)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has a steering axis but no wheels with steering angles.", gameObject.name));
        }
        if (!hasSteering && hasSteeringAngles)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has wheels with steering angles but no steering axis.", gameObject.name));
        }
        if (hasEBrake && EBrakePower == 0)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has an e-brake button but no e-brake power.", gameObject.name));
        }
        if (!hasEBrake && EBrakePower != 0)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has e-brake power but no e-brake button.", gameObject.name));
        }
        if (HasInAirControl && !hasInAirSpeed)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has in-air control but has no in-air speeds.", gameObject.name));
        }
        if (!HasInAirControl && hasInAirSpeed)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has in-air speeds but does not have in-air control.", gameObject.name));
        }
        if (LimitHorizontalVelocity && MaxHorizontalVelocity == 0)
        {
            Debug.LogWarning(string.Format("VehicleController: {0} has a maximum horizontal velocity of 0.", gameObject.name));
        }

        //创建引擎音乐
        motoAudio = gameObject.AddComponent<AudioSource>();
        motoAudio.clip = motoSound;
        motoAudio.minDistance = 4.27f;
        motoAudio.loop = true;
        // Both sources start playing at zero volume, and SoundCtrl fades them in.
        motoAudio.volume = 0;

        motoAudio.Play();

        driftAudio = gameObject.AddComponent<AudioSource>();
        driftAudio.clip = driftSound;
        driftAudio.minDistance = 4.27f;
        driftAudio.loop = true;
        driftAudio.volume = 0;
        driftAudio.Play();

     
    }

    /// <summary>
    /// True if any wheel is grounded. Each call also refreshes hitGroundWheelCount and reuses the
    /// static index.
    /// </summary>
    public bool OnGround()
    {
        hitGroundWheelCount = 0;

        for (index = 0; index < Wheels.Count; index++)
        {
            if (Wheels[index].Collider.isGrounded)
            {
                hitGroundWheelCount++;
            }
        }

        if (hitGroundWheelCount > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Drift lasts until the timer runs out on a non-slipping ground contact, until StopDrifting,
    /// or until the car leaves the ground.
    /// </summary>
    public void StartDrifting()
    {
        drifting = true;
        driftingKeepTime = 3;
    }

    public void StopDrifting()
    {
        drifting = false;
    }

    /// <summary>
    /// Only the XZ part of dir is used by RepairDirection.
    /// </summary>
    public void StartRepairDirection(Vector3 dir)
    {
        repairDirnomal = dir;
        isRepairDirection = true;
    }

    public void StopRepairDirection()
    {
        isRepairDirection = false;
    }
    //修正轮胎方向
    void RepairDirection(WheelControl wheel,Vector3 dir,float maxAngle)
    {
        //1.计算当前方向与所需方向的夹角
        Vector2 currntPos = new Vector2(transform.forward.x, transform.forward.z);
        Vector2 targetPos = new Vector2(dir.x, dir.z);
        // Angle between forward and target in the XZ plane, 0 to 180, limited to the wheel's
        // steering range.
        float angle = Vector2.Angle(currntPos, targetPos);
        if(angle >maxAngle)
        {
            angle = maxAngle;
        }
        //2.方向向量的叉积
        float multiply = currntPos.x * targetPos.y - currntPos.y * targetPos.x;
        //3.根据叉积大小判断转弯方向
        //4.只修正唯一方向
        if (multiply > 0)
        {
            //在当前方向的右侧
            angle = -angle;
        }
        
        //左侧方向不需要变动
        if (wheel.SteerAngle > 0)
        {
            // A positive cross means the target is to the left when viewed from above, so the
            // angle becomes negative and steers left. Forward (0,1) to target (-1,0) gives 90,
            // limited by a max of 10 to -10. This replaces the player's steer angle; wheels with a
            // non-positive SteerAngle are set straight.
            wheel.Collider.steerAngle = angle;
        }
        else
        {
            wheel.Collider.steerAngle = 0;
        }
        
    }
    //每帧运转轮子
    void WheelUpdate(WheelControl wheel)
    {
        //施加转速
        if (!boost)
        {
            //施加转速

            wheel.Collider.motorTorque = wheel.Torque * -throttle;
        }
        else
        {
            //施加转速

            wheel.Collider.motorTorque = wheel.boostTorque * -throttle;

        }


        //刹车功能
        if (wheel.HasEBrake)
        {
            // Brake torque is overwritten every frame, so releasing ebreak clears it.
            wheel.Collider.brakeTorque = EBrakePower * ebreak;
        }

        //轮子转弯效果
        if (wheel.HasSteering)
        {
            //车生高速时改变轮子转弯角度
            if (isHighSpeed && !drifting)
            {
                // High-speed angle × steering; RepairDirection can replace it right after.
                wheel.Collider.steerAngle = wheel.hightSpeedSteerAngle * steering;

                if(isRepairDirection)
                {
                    //修正转弯角度
                    RepairDirection(wheel, repairDirnomal, wheel.hightSpeedSteerAngle);
                }
            }
            else

            {
                 // Normal angle × steering, used at low speed and always while drifting.
                 wheel.Collider.steerAngle = wheel.SteerAngle * steering;
                if (isRepairDirection)
                {
                    //修正转弯角度
                    RepairDirection(wheel, repairDirnomal, wheel.SteerAngle);
                }
            }
        }

        //是否漂移对后面有影响
        //修改车轮摩擦力

        wheelfrictionCurve = wheel.Collider.sidewaysFriction;

        if (drifting)
        {
            // Only stiffness changes, and the rest of the curve is kept from the current value.
            wheelfrictionCurve.stiffness = driftingStiffness;

            wheel.Collider.sidewaysFriction = wheelfrictionCurve;
        }
        else
        {
            // Restores the curve saved in Initialize.
            wheel.Collider.sidewaysFriction = wheel.oldWheelFrictionCurve;
        }
    }

    /// <summary>
    /// 引擎音乐
    /// </summary>
    public AudioClip motoSound;
    /// <summary>
    /// 漂移音乐
    /// </summary>
    public AudioClip driftSound;

    AudioSource motoAudio;
    AudioSource driftAudio;
    /// <summary>
    /// 声音控制
    /// </summary>
    void SoundCtrl()
    {
        //引擎的声音控制
        motoAudio.volume = Mathf.Lerp(motoAudio.volume, Mathf.Clamp(-throttle, 0.25f, 1), Time.deltaTime * 5);

        // Engine volume eases toward -throttle clamped to 0.25..1, so it never aims below 0.25.
        // Horizontal speed comes from FixedUpdate's field.
        currentVelocity.y = 0;
        //引擎的音量控制
        if (currentVelocity.magnitude > 5)
        {
            if (!boost)
            {
                // Above 5, pitch follows the speed ratio: 15 of 30 gives 1.6, and ratios are
                // clamped to 1. Below 5 it follows -throttle × 2 clamped to 1..2.
                motoAudio.pitch = Mathf.Lerp(motoAudio.pitch, Mathf.Lerp(1, 2.2f, currentVelocity.magnitude / MaxHorizontalVelocity), Time.deltaTime * 5);

            }
            else
            {
                motoAudio.pitch = Mathf.Lerp(motoAudio.pitch, Mathf.Lerp(1, 2.5f, currentVelocity.magnitude / MaxHorizontalVelocity), Time.deltaTime * 5);

            }
        }
        else
        {
            //引擎声音
            motoAudio.pitch = Mathf.Lerp(motoAudio.pitch, Mathf.Clamp(-throttle * 2, 1, 2), Time.deltaTime * 5);
        }

        //漂移声音控制
        if(drifting ||playDrifSound)
        {
            // Drift sound fades in only while the car was grounded last frame.
            if(isGround)
            {
                driftAudio.volume = Mathf.Lerp(driftAudio.volume, 1, Time.deltaTime * 5);               
            }
            else
            {
                driftAudio.volume = Mathf.Lerp(driftAudio.volume, 0, Time.deltaTime * 5);
            }
        }
        else
        {
            // The landing check that follows fires once, on the first grounded frame, with volume
            // -vy / 20 clamped to 0..0.3; a fall at 4 units per second gives 0.2.
            driftAudio.volume = Mathf.Lerp(driftAudio.volume, 0, Time.deltaTime * 5);
        }
        //地面的声音，刚落地带起灰尘
        if (!isGround && OnGround())
        {
            //落地的声音与下落高度挂钩
            LANVOZASound.Single().PlaySound("hitGround", this.transform.position, this.transform, Mathf.Clamp(-GetComponent<Rigidbody>().velocity.y / 20, 0, 0.3f),1,0,0);
        }

        //游戏暂停状态
        if(Time.timeScale == 0 || !LANVOZASound.Single().isSoundOn)
        {
            // Muting overrides the fades each frame, so the volume fades up again from zero when
            // play resumes.
            driftAudio.volume = 0;
            motoAudio.volume = 0;            
        }
    }

    /// <summary>
    /// Set from the "Body" child in Initialize when one exists; a null value disables leaning.
    /// </summary>
    public GameObject chassis;

    /// <summary>
    /// 车的各自组成
    /// </summary>
    void Chassis()
    {
        if (chassis != null)
        {
            // Pitch lean is world angular velocity x × 4 and roll lean is world y × 6, each
            // smoothed and clamped to ±30 and ±10 degrees.
            verticalLean = Mathf.Clamp(Mathf.Lerp(verticalLean, GetComponent<Rigidbody>().angularVelocity.x * 4, Time.deltaTime * 10), -30, 30);
            horizontalLean = Mathf.Clamp(Mathf.Lerp(horizontalLean, GetComponent<Rigidbody>().angularVelocity.y * 6, Time.deltaTime * 5), -10, 10);

            // Keeps the chassis' current local yaw and replaces only pitch and roll.
            Quaternion rot = Quaternion.Euler(verticalLean, chassis.transform.localEulerAngles.y, horizontalLean);
            chassis.transform.localRotation = rot;
        }

    }
}
