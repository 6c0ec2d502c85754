/*
 * Turns player input into driving commands for the VehicleController on the same object, and adds
 * nitrous, scripted two-wheel tilts, crash spins and wall-hit handling on top. Awake finds the
 * components and the NosEffect particles, then LoadData turns the saved car and part stats into
 * physics tuning and stunt settings. Each Update runs InputDeal to set steering and throttle, then
 * CarDeal to reshape the Rigidbody velocity, then ground checks, auto-straightening, tilt movement
 * and nitrous drain. StuntCtrl, InGame.single and the helper followTransfrom are shared across
 * these steps, and collisions feed back into the same accident and drift state.
 */
using UnityEngine;
using GameDataEditor;
using DG.Tweening;

[RequireComponent(typeof(VehicleController))]
public class CarInput : MonoBehaviour {

    public bool testByPhone = false;
	public string carName = "car1";
	public bool useGSensor = false;//是否用重力感应

	void Awake(){
		car = GetComponent<VehicleController>();
		stuntCtrl = GetComponent<StuntCtrl>();
		GetTransformObjs();
		LoadData();
		LoadSkin();
		// An empty scene object created here serves as a roll-free reference frame in CarDeal; it
		// is never parented to the car.
		GameObject tfgameobj = new GameObject();
		followTransfrom = tfgameobj.transform;
	}

	void LoadData(){
		Main.Sington().GetGameDate().TryGetCustom(carName,out cardata);
		// Each stat sums the base car and three parts and is clamped to 20..100. For example, a
		// speed sum of 60 gives MaxHorizontalVelocity 37, a high-speed steer value of 25.9 and
		// torque 27.
		float sumspeed = cardata.speed + cardata.nowEngine.speed + cardata.nowNosParts.speed + cardata.nowTyre.speed;
		if(sumspeed<20) sumspeed = 20; if(sumspeed>100) sumspeed = 100;
		car.MaxHorizontalVelocity = sumspeed/5 + 25;
		car.hightSpeedsteerAngleforSpeed = car.MaxHorizontalVelocity*0.7f;
		car.ChangeTorque(sumspeed/5+15);
		float sumstab = cardata.stabilize + cardata.nowEngine.stabilize + cardata.nowNosParts.stabilize + cardata.nowTyre.stabilize;
		if(sumstab<20) sumstab = 20; if(sumstab>100) sumstab = 100;
		// A stability sum of 50 gives balanceHard 0.15 and angularDrag 5.
		balanceHard = 0.1f + sumstab/1000;
		GetComponent<Rigidbody>().angularDrag = sumstab/10;
		float sumnos = cardata.nos + cardata.nowEngine.nos + cardata.nowNosParts.nos + cardata.nowTyre.nos;
		if(sumnos<20) sumnos = 20; if(sumnos>100) sumnos = 100;
		// A nitrous sum of 50 gives maxNos 8, and the car starts with 30% of it (2.4).
		maxNos = 3 + sumnos/10;
		nowNos = maxNos * 0.3f;
		// With speed 60 and nitrous 50, boostTorque is 27 × 1.55 = 41.85 and the boost top speed
		// is 37 + 10 + 10 = 57.
		car.boostTorque = (sumspeed/5+15)*(1.3f + sumnos/200);
		car.boostMaxHorizontalVelocity = car.MaxHorizontalVelocity+10 + sumnos/5;        //空中加速增加量
		// flyStunt must hold at least four entries, because indexes 0 to 3 are read directly.
		stuntCtrl.stunt0 = cardata.flyStunt[0].name; stuntCtrl.stunt1 = cardata.flyStunt[1].name; stuntCtrl.stunt2 = cardata.flyStunt[2].name; stuntCtrl.stunt3 = cardata.flyStunt[3].name;
		stuntCtrl.addNos0 = cardata.flyStunt[0].nosadd; stuntCtrl.addNos1 = cardata.flyStunt[1].nosadd; stuntCtrl.addNos2 = cardata.flyStunt[2].nosadd; stuntCtrl.addNos3 = cardata.flyStunt[3].nosadd;
		// Stunt hold times shrink as stability rises: the factor runs from 0.92 at stability 20
		// down to 0.6 at 100.
		stuntCtrl.stunt0Time = cardata.flyStunt[0].keepTime*(1-sumstab/250); stuntCtrl.stunt1Time = cardata.flyStunt[1].keepTime*(1-sumstab/250); stuntCtrl.stunt2Time = cardata.flyStunt[2].keepTime*(1-sumstab/250); stuntCtrl.stunt3Time = cardata.flyStunt[3].keepTime*(1-sumstab/250);
		stuntCtrl.score0 = cardata.flyStunt[0].score; stuntCtrl.score1 = cardata.flyStunt[1].score; stuntCtrl.score2 = cardata.flyStunt[2].score; stuntCtrl.score3 = cardata.flyStunt[3].score;
		// Textures are loaded from Resources paths stored in the car data, and only when a body
		// material is assigned.
		if(bodyMaterial!=null){
			Texture texture =  (Texture)Resources.Load(cardata.nowColor.texturePath);
			bodyMaterial.SetTexture("_MainTex", texture);
			texture =  (Texture)Resources.Load(cardata.nowTyre.tyrePath);
			wheelMaterial.SetTexture("_MainTex", texture);
			wheelMaterial.SetColor("_Color",Color.white);
			bodyMaterial.SetColor("_Color",Color.white);
		}
	}

	void LoadSkin(){
	}

	void WheelsDeal(){
	}

	void GetTransformObjs(){
		Transform[] tmptrans =  transform.GetComponentsInChildren<Transform>();
		for(int i=0;i<tmptrans.Length;i++){
			if(tmptrans[i].name == "NosEffect") nosEffect = tmptrans[i].GetComponent<ParticleSystem>();
		}
		if(nosEffect==null) Debug.Log("no NosEffect");
	}

	public float value = 0;
	bool up;bool down;
	VehicleController car;
	StuntCtrl 		  stuntCtrl;
	float target = 0;//目标值
	float breakDownTime = 0;
	public float changeSpeed = 3f;
	bool isbreakDown;
	bool isInAccident = false;
	ParticleSystem nosEffect;
	float fixRoationTime = 0;//修正旋转时间
	public bool  openRepairDirection    = true;
	public float repairDirectionDeadZone = 0.1f;
	public float nowSelfCtrlKeepTime    = 0;
	public float selfCtrlKeepTime       = 1f;
	void ResetKeepSlefKeeptime(){
		nowSelfCtrlKeepTime = selfCtrlKeepTime;
	}
	public float balanceHard;										//车身平衡

	public GameDataEditor.GDECarDataData			cardata;
	public Material bodyMaterial;
	public Material wheelMaterial;

	public  bool	isStop = false;//停止小车

	#region 翻车技能,以及紧急恢复

	/// <summary>
	/// A left tilt starts only when the roll (z) is between 20 and 90 degrees, and a right tilt
	/// only between 270 and 340; otherwise it returns false and nothing changes. On success the car
	/// is made kinematic and parented to the chosen pivot, which rolls to ±50 degrees in 0.5 s and
	/// then hands off to FreashShake.
	/// </summary>
	public bool StartTilt(Vector3 trotate, float ty, bool tisLeft, float distance, float speed){
		if(transform.eulerAngles.z<20f || transform.eulerAngles.z>90f){
			if(tisLeft){
				return false;
			}
		}
		if(transform.eulerAngles.z>340f ||  transform.eulerAngles.z<270f){
			if(!tisLeft){
				return false;
			}
		}
		tiltSpeed = speed;
		isTiltLeft = tisLeft;
		Tilting = true;
		nowTiltDistance = 0;
		tiltDistance = distance;
		tiltRotate = trotate;
		tiltYPosition = ty;
		SetKinematic();
		Vector3 endRotation = trotate;
		tiltShakeValue = 5;
		if(isTiltLeft){
			tiltL.parent = null;
			transform.parent = tiltL;
			endRotation.z = 50;
			tiltL.DORotate(endRotation,0.5f).SetEase(Ease.InCubic).OnComplete(FreashShake);
		}else{
			tiltR.parent = null;
			transform.parent = tiltR;
			endRotation.z = -50;
			tiltR.DORotate(endRotation,0.5f).SetEase(Ease.InCubic).OnComplete(FreashShake);
		}
		return true;
	}

	public bool GetIsTilting(){
		return Tilting;
	}

	float tiltShakeValue = 5;
	public void SetTiltShakeValue(float value){
		// A value of 0 gives a 5-degree shake and 1 gives 10.
		tiltShakeValue = 5 + value*5;
	}

	/// <summary>
	/// Undoes StartTilt by restoring the pivots as children and killing their tweens, which also
	/// ends the FreashShake loop. It then makes the body physical again and launches it forward at
	/// the tilt speed.
	/// </summary>
	public void StopTilt(){
		Tilting = false;
		transform.parent = null;
		tiltL.parent = transform;
		tiltR.parent = transform;
		tiltL.DOKill();
		tiltR.DOKill();
		SetNoKinematic();
		GetComponent<Rigidbody>().velocity  =transform.forward*(tiltSpeed);
	}

	/// <summary>
	/// Each yoyo pass rolls the pivot by the shake amount and back, then schedules itself again, so
	/// the wobble continues until StopTilt calls DOKill.
	/// </summary>
	void FreashShake(){
		if(isTiltLeft){
			tiltL.DORotate(new Vector3(0,0,-tiltShakeValue),0.5f,RotateMode.WorldAxisAdd).SetLoops(2,LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(FreashShake);
		}else{
			tiltR.DORotate(new Vector3(0,0,-tiltShakeValue),0.5f,RotateMode.WorldAxisAdd).SetLoops(2,LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(FreashShake);
		}
	}
	


	bool isTiltLeft;
	bool Tilting;
	Vector3 tiltRotate;
	float tiltYPosition;
	public Transform tiltL;
	public Transform tiltR;
	float tiltSpeed; //翻车手定义翻车速度
	float tiltDistance; //翻车手定义的翻车距离
	float nowTiltDistance;
	public void SetKinematic(){
		GetComponent<Rigidbody>().isKinematic = true;
		car.HasInAirControl 				  = false;
	}
	public void SetNoKinematic(){
		GetComponent<Rigidbody>().isKinematic = false;
		car.HasInAirControl 				  = true;
	}
	#endregion

	public bool IsGround(){
		return car.isGround;
	}

	#region 紧急恢复
	/// <summary>
	/// Changes the centre of mass and spins the car about z. FixedUpdate keeps adding roll torque
	/// while isInAccident stays set, which lasts until AccidenCancel or a later road contact clears
	/// it.
	/// </summary>
	public void AddAccident(){
		car.SetCenterOfMass(false);
		isInAccident = true;
		Debug.Log(GetComponent<Rigidbody>().maxAngularVelocity);
		GetComponent<Rigidbody>().angularVelocity = new Vector3(0,0,10f);
		InGame.single.AccidanReset();
	}

	public void AccidenCancel(){
		car.SetCenterOfMass(true);
		isInAccident = false;
	}

	void FixedUpdate(){
		if(isInAccident){
			GetComponent<Rigidbody>().AddTorque(transform.forward*40000);
		}
	}
	#endregion

	#region 工具
	public VehicleController GetVehicleController(){
		return car;
	}
	public StuntCtrl GetStuntCtrl(){
		return stuntCtrl;
	}
	#endregion




	void Update () {
		//输入处理
		InputDeal();
		CarDeal();
		if(IsGround()){
			if(stuntCtrl.IsBadLand()){//坏落地取消技能
				stuntCtrl.CancelStunt();
				if(!isInAccident){
					AddAccident();
				}
			}else{
				if(stuntCtrl.isStunting) stuntCtrl.StuntOverNow();//完美落地
			}
			// The countdown is reset to selfCtrlKeepTime whenever steering exceeds the dead zone,
			// so auto-straightening starts only after about 1 s without steering.
			if(nowSelfCtrlKeepTime<=0){
				nowSelfCtrlKeepTime = 0;
			}else{
				nowSelfCtrlKeepTime-=Time.deltaTime;
			}
			if(Mathf.Abs(car.steering)>repairDirectionDeadZone){
				ResetKeepSlefKeeptime();
			}
			if(openRepairDirection && nowSelfCtrlKeepTime == 0f){
				// With tilt steering the check uses the measured steering; with buttons it uses
				// the button target.
				if((Mathf.Abs(car.steering) < repairDirectionDeadZone && useGSensor) || (target == 0 && !useGSensor)){
					if(InGame.single.nowRoadTrigger != null){
						car.StartRepairDirection(InGame.single.nowRoadTrigger.transform.forward); 
					}
				}else{
					car.StopRepairDirection();
				}
			}else{
				car.isRepairDirection = false;
			}
		}
		if(Tilting){
			if(isTiltLeft){
				// The pivot eases toward the target height, moves forward at tiltSpeed and adds up
				// distance; once it passes tiltDistance the tilt ends.
				TransformEx.LerpPosition(tiltL,TransformEx.GetPositionByChangeY(tiltL,tiltYPosition),3*Time.deltaTime);
				tiltL.Translate(0,0,tiltSpeed*Time.deltaTime);
				nowTiltDistance+=tiltSpeed*Time.deltaTime;
			}else{
				TransformEx.LerpPosition(tiltR,TransformEx.GetPositionByChangeY(tiltR,tiltYPosition),3*Time.deltaTime);
				tiltR.Translate(0,0,tiltSpeed*Time.deltaTime);
				nowTiltDistance+=tiltSpeed*Time.deltaTime;
			}
			if(nowTiltDistance > tiltDistance){
				StopTilt();
			}
			// Keeps the throttle at -1, the same value the accelerate button sets, for the whole
			// tilt.
			InGame.single.GetCarInput().GetVehicleController().throttle = -1;
		}
		// Nitrous drains 1 unit per second while boosting, and the boost stops once it runs out.
		if(nowNos>0 && car.boost){
			nowNos = nowNos - Time.deltaTime;
			if(nowNos<0){
				nowNos = 0;
				StopBoost();
			}
		}
	}
	[Header("当前氮气值:")]
	public float nowNos = 5f;
	[Header("最大氮气值:")]
	public float maxNos = 10f;
	public float GetNowNosValue(){
		// Because ChangeNosNos clamps nowNos, this returns a fraction from 0 to 1.
		return nowNos/maxNos;
	}
	public void ChangeNosNos(float value){
		nowNos+=value;
		if(nowNos>maxNos) nowNos = maxNos;
		if(nowNos<0) nowNos = 0;
	}

	/// <summary>
	/// Does nothing when the tank is empty, so boost cannot start at zero.
	/// </summary>
	void StartBoost(){
		if(nowNos<=0) return;
		LANVOZASound.Single().Play2DSound("Nos",1,1,0,0);
		if(nosEffect!=null) nosEffect.Play();
		car.boost = true;
		car.throttle = -1;
	}
	void StopBoost(){
		AudioController.Stop("Nos",0.5f);
		car.boost = false;
		if(nosEffect!=null) nosEffect.Stop();
		car.throttle = 0;
	}

	void CarDeal(){
		// For 0.5 s after a wall hit, only yaw spin is kept and vertical speed is zeroed, which
		// settles the car. Kinematic bodies are skipped.
		if(fixRoationTime>0){
			fixRoationTime-=Time.deltaTime;
			if(!GetComponent<Rigidbody>().isKinematic){
				GetComponent<Rigidbody>().angularVelocity = new Vector3(0,GetComponent<Rigidbody>().angularVelocity.y,0);
				GetComponent<Rigidbody>().velocity = new Vector3(GetComponent<Rigidbody>().velocity.x,0,GetComponent<Rigidbody>().velocity.z);
			}
		}
		// When not stunting, sideways speed in the roll-free frame is replaced by steering × 0.01,
		// which almost removes side slip. During a stunt only the frame's position is updated, so
		// its rotation stays at the last pre-stunt pose, and sideways speed follows the input at
		// value × 10.
		if(!stuntCtrl.isStunting){
			followTransfrom.position = transform.position;
			followTransfrom.rotation = transform.rotation;
			followTransfrom.SetRZ(0);
			Vector3 tmpvelocity		 = followTransfrom.InverseTransformVector(GetComponent<Rigidbody>().velocity);
			tmpvelocity.x            = car.steering*0.01f;
			tmpvelocity				 = followTransfrom.TransformVector(tmpvelocity);
			if(!GetComponent<Rigidbody>().isKinematic){
				GetComponent<Rigidbody>().velocity = tmpvelocity;
			}
		}else{
			followTransfrom.position = transform.position;
			Vector3 tmpvelocity		 = followTransfrom.InverseTransformVector(GetComponent<Rigidbody>().velocity);
			tmpvelocity.x            = value*10;
			tmpvelocity				 = followTransfrom.TransformVector(tmpvelocity);
			GetComponent<Rigidbody>().velocity = tmpvelocity;
		}
	}
	public Transform 	followTransfrom;

	void InputDeal(){
		if(isStop){
			car.throttle = -1;
			car.steering = 0;
			return;
		}
		// In the editor, keys drive everything directly. On devices, value eases toward target at
		// changeSpeed per second. The new target set below takes effect the next frame, and
		// control type 1 replaces this with accelerometer x × 2.
		if(LANVOZA.IsInEditor() && !testByPhone){
			value = Input.GetAxis("Horizontal");
			car.steering = value;
			car.throttle = -Input.GetAxis("Vertical");
			if(Input.GetKeyDown(KeyCode.F)) BreakDown();
			if(Input.GetKeyUp(KeyCode.F)	 )  BreakUp();
			if(Input.GetKeyDown(KeyCode.B)) StartBoost();
			if(Input.GetKeyUp(KeyCode.B)  )  StopBoost();
			if(Input.GetKeyDown(KeyCode.Alpha1)) stuntCtrl.StartStunt(0);
			if(Input.GetKeyDown(KeyCode.Alpha2)) stuntCtrl.StartStunt(1);
			if(Input.GetKeyDown(KeyCode.Alpha3)) stuntCtrl.StartStunt(2);
			if(Input.GetKeyDown(KeyCode.Alpha4)) stuntCtrl.StartStunt(3);
			if(Input.GetKeyDown(KeyCode.Z)) AddAccident();
		}else{
			value = Mathf.MoveTowards(value,target,changeSpeed*Time.deltaTime);
			if(!up && !down)target=0;
			if(!up && down)target=-1;
			if( up && !down)target=1;  
			if(Main.Sington().ctrlType==1){
				value = Input.acceleration.x*2;
			}
			car.steering = value;
		}

		// While the brake is held, the hand brake applies only between 0.3 and 0.5 s and also
		// cancels drifting. At all other times the brake is released and throttle is set to 1.
		if(isbreakDown){
			breakDownTime+=Time.deltaTime;
			if(breakDownTime<0.5f && breakDownTime>0.3f){
				car.ebreak = 1;
				car.drifting = false;
			}
			else{
				car.ebreak = 0;
				car.throttle = 1;
			}
		}
	}

	public void StopCar(){
		isStop = true;
	}

	public void OnThrottleDown(){
		car.throttle = -1;
	}
	public void OnThrottleUp(){
		car.throttle = 0;
	}
	public void BreakDown(){
		isbreakDown = true;
		breakDownTime = 0;
		// Pressing the brake starts a drift only if the throttle is above 0.5 in either direction.
		if(Mathf.Abs(car.throttle)>0.5f){
			StartDrifting();
		}
	}
	public void StartDrifting(){
		car.StartDrifting();
	}
	public void StopDrifting(){
		car.StopDrifting();
	}
	public void BreakUp(){
		isbreakDown = false;
		car.ebreak = 0;
	}
	
	public void BoostDown(){
		StartBoost();
	}
	public void BoostUp(){
		StopBoost();
	}

	public void OnUpUp(){
		up = false;
	}
	public void OnUpDown(){
		target=1;
		up = true;
	}
	public void OnDownUp(){
		down = false;
	}
	public void OnDownDown(){
		target=-1;
		down = true;
	}

	/// <summary>
	/// Wheel collider objects are destroyed first, because they are reached through car.Wheels
	/// before the controller itself is destroyed.
	/// </summary>
	public void DestoryAll(){
		for(int i=0;i<car.Wheels.Count;i++){
			Destroy(car.Wheels[i].Collider.gameObject);
		}
		Destroy(this);
		Destroy(car);
		Destroy(GetComponent<Rigidbody>());
	}


	/// <summary>
	/// Layers are compared by name, using the other collider and this object's collider from the
	/// first contact. A wall hit caps forward speed at 5, starts the 0.5 s settling in CarDeal, and
	/// stops drifting.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		if(collision.contacts.Length>0){
			string layer1 = LayerMask.LayerToName(collision.collider.gameObject.layer);
			string layer2 = LayerMask.LayerToName(collision.contacts[0].thisCollider.gameObject.layer);
			if(layer2 == "CarCollider" && layer1 == "Road"){
				LANVOZASound.Single().PlaySound("carbodyHit",transform.position,transform,1,1,0,0);
				StopDrifting();
				InGame.single.DriftingHitWall();
			}
			if(layer1=="Wall"){
				Debug.Log("hitwall");
				Vector3 tmpVelocity       = transform.InverseTransformVector(GetComponent<Rigidbody>().velocity);
				if(tmpVelocity.z>5) tmpVelocity.z = 5;
				tmpVelocity = transform.TransformVector(tmpVelocity);
				GetComponent<Rigidbody>().velocity = tmpVelocity;
				LANVOZASound.Single().PlaySound("carbodyHit",transform.position,transform,1,1,0,0);
				fixRoationTime = 0.5f;
				InGame.single.DriftingHitWall();//撞到墙壁
				StopDrifting();
			}
			// Hitting the road with the body while stunting cancels the stunt and starts a crash
			// spin, or ends one already running. Without a stunt, the contact only ends a running
			// spin.
			if(layer1 == "Road" && layer2 == "CarCollider"){
				if(stuntCtrl.isStunting){
					stuntCtrl.CancelStunt();
					if(!isInAccident){
						AddAccident();
					}else{
						isInAccident = false;
					}
				}else if(isInAccident){
					isInAccident = false;
				}
			}
		}
	}
}
