/*
 * Turns player input into WheelCollider torque, steering and brake-light state for a vehicle
 * rigidbody, once per frame. Update eases the brake torque and toggles the lights, computes speed,
 * runs usePeadals to derive the steering and throttle values and the rear brake torque, then picks
 * a gear and applies motor or brake torque to the rear wheels and the steer angle to the front
 * wheels. Gas and Brake only set flags, and usePeadals clears those flags at the end of every
 * frame. The middle rear wheels are optional: the right one is used whenever BackLeftWheelMiddle
 * is set. StopTractor and StartTractor freeze and release the body.
 */
using UnityEngine;

public class CarControll : MonoBehaviour {
	public GameObject ColliderHelperObject;
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	public WheelCollider BackLeftWheelMiddle;
	public WheelCollider BackRightWheelMiddle;
	
	public GameObject BrakeLightLeft1;
	public GameObject BrakeLightLeft2;
	public GameObject BrakeLightRight1;
	public GameObject BrakeLightRight2;
	public GameObject BrakeLightLeft3;
	public GameObject BrakeLightLeft4;
	public GameObject BrakeLightRight3;
	public GameObject BrakeLightRight4;
	
	public float EngineTorque = 200;
	public float MaxEngineRPM = 1750;
	public float MinEngineRPM = 200;
	public float BackMaxEngineRPM = -500;
	public float MaxBrake = 80;
	public float BrakeFillSpeed = 1;
	public float Motorfek = 80;
	
	public float[] GearRatio;
	public int CurrentGear;
	public float EngineRPM;
	
	private bool bGasPressed;
	private bool bBrakePressed;
	public bool bUseSteer;
	private bool bBreak;
	public float speedButtons = 0.0f;
	public float steerButtons = 0.0f;
	public float speed = 0.0f;
	public float brakeTorque = 0.0f;
	public bool bMotorfekEnabled = false; 
	
	public GameObject MessageReceiver;
	
	private bool bPause = false;
	public bool CameramoveUp = false;
	private Vector3 saveVelocity;
	private Vector3 saveAngularVelocity;
	GameMain gMain = null;
	GameObject lastCloseObject = null;

	/// <summary>
	/// Start sets LowPassFilterFactor to this interval divided by GameMain's kernel width, so a
	/// width of 0.5 gives (1/60)/0.5 ≈ 0.033.
	/// </summary>
	private float AccelerometerUpdateInterval = 1.0f / 60.0f;
    private float LowPassFilterFactor;
	private Vector3 lowPassValue = Vector3.zero;
	
	public Vector3 charJoinPos;
	private CharacterJoint chJoint;
	
	public int TorqueDir = 1;
	
	public float cutRpm = 500;
	public float revcutRpm = 500;
	
	public bool bRmpCloseEnabled = false;
	
	public float currentTorqe = 0.0f;
	
	/// <summary>
	/// Adds a CharacterJoint at charJoinPos that twists about the up axis, linked to utanfuto's
	/// rigidbody. The twist limits are ±70 degrees shifted by angle, so an angle of 10 gives -60 to
	/// 80. Each call adds a new joint, and chJoint keeps only the latest one, which is the only
	/// joint RemoveJoiner destroys.
	/// </summary>
	public void CreateJoiner(float angle, GameObject utanfuto)
	{
		
		chJoint = gameObject.AddComponent<CharacterJoint>();
		chJoint.anchor = charJoinPos;
		chJoint.axis = Vector3.up;
		chJoint.swingAxis = Vector3.right;
		SoftJointLimit lowerSoftJointLimit = new SoftJointLimit();
		lowerSoftJointLimit.limit = -70 + angle;
		SoftJointLimit highSoftJointLimit = new SoftJointLimit();
		highSoftJointLimit.limit = 70 + angle;		
		chJoint.lowTwistLimit = lowerSoftJointLimit;
		chJoint.highTwistLimit = highSoftJointLimit;
		chJoint.connectedBody = utanfuto.rigidbody;
		
	}
	
	public void RemoveJoiner()
	{
		if(chJoint)
		{
			Destroy(chJoint);	
		}
	}
    /// <summary>
    /// Each axis moves LowPassFilterFactor of the way toward the current reading. lowPassValue
    /// persists between calls, so a factor of 0.1 closes 10% of the gap on each call.
    /// </summary>
    public Vector3 LowPassFilterAccelerometer() {
        lowPassValue.x = Mathf.Lerp(lowPassValue.x, Input.acceleration.x, LowPassFilterFactor);
        lowPassValue.y = Mathf.Lerp(lowPassValue.y, Input.acceleration.y, LowPassFilterFactor);
        lowPassValue.z = Mathf.Lerp(lowPassValue.z, Input.acceleration.z, LowPassFilterFactor);
		return lowPassValue;
    }		
	
	// Use this for initialization
	void Start () {
		// Sets the centre of mass 0.5 below and 0.5 ahead of the body origin in local space.
		rigidbody.centerOfMass = new Vector3(0,-0.5f,0.5f);
		
		MessageReceiver = GameObject.Find("Player");
		// Start needs an object named "Player" that carries a GameMain component, because
		// usePeadals reads gMain on every frame.
		gMain = GameObject.Find("Player").GetComponent<GameMain>();
        LowPassFilterFactor = (float)(AccelerometerUpdateInterval / gMain.LowPassKernelWidthInSeconds);
        // Seeding the filter with the current reading keeps it from ramping up from zero.
        lowPassValue = Input.acceleration;		
	}
	
	/// <summary>
	/// Returns to gear 0 and sets bBreak, so Update applies brakeTorque until the speed truncates
	/// to 0.
	/// </summary>
	public void Restart() {
		CurrentGear = 0;
		bBreak = true;
		CameramoveUp = false;
		
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.WakeUp();
	}
	
	/// <summary>
	/// Sets steerButtons and speedButtons and writes the rear brake torques. Update calls it after
	/// the brake-light step and before ShiftGears, so it sees this frame's Gas and Brake flags.
	/// </summary>
	void usePeadals() {
		bMotorfekEnabled = false;
		
		if(!gMain.bEnableAccelerator)
		{
			// A nonzero Horizontal axis overrides the steering value. When the axis is zero and
			// bUseSteer is set, the public steerButtons is only clamped to [-1, 1].
			if (Input.GetAxis("Horizontal") != 0)
				steerButtons = Input.GetAxis("Horizontal");
			else {
				if(bUseSteer == true)
				{
					if(steerButtons > 1.0f)
						steerButtons = 1;
					if(steerButtons < -1.0f)
						steerButtons = -1;
				}
			}
				
			// Without bUseSteer, steering returns toward centre at 1 unit per second while the
			// engine turns. It snaps to 0 within 0.1, so a value of 1.0 takes about 0.9 s.
			if(bUseSteer == false && steerButtons!=0.0f && Mathf.Abs(EngineRPM) > 5.0f)
			{
				if(steerButtons > 0)
					steerButtons-=Time.deltaTime;
				if(steerButtons < 0)
					steerButtons+=Time.deltaTime;
				if(Mathf.Abs(steerButtons)<=0.1)
					steerButtons = 0.0f;
			}
		}else
		{
			// Tilt steering multiplies the filtered x acceleration by gMain's orientation value
			// and writes the result back to gMain.
			LowPassFilterFactor = (float)(AccelerometerUpdateInterval / (1.0f - gMain.LowPassKernelWidthInSeconds));
			Vector3 tilt = LowPassFilterAccelerometer();
			steerButtons = gMain.dDeviceOrientetion * tilt.x;
			
			gMain.AcceleratorValue = steerButtons;
			
		}
		// With no Gas or Brake call this frame, the Vertical axis sets the throttle. Input against
		// the rolling direction applies brakeTorque, zero input applies the constant Motorfek, and
		// anything else releases the brakes.
		if(!bBrakePressed && !bGasPressed) //No brake and gas pressed
		{
			speedButtons = Input.GetAxis("Vertical");
			
			if(speedButtons>0)
			{
				gMain.bGasPressed = true;	
			}else
			{
				gMain.bGasPressed = false;	
			}
						
			if(EngineRPM<0 && speedButtons>0)
			{
				// In this branch only the outer rear wheels are set, and the middle wheels keep
				// their previous brake torque.
				BackLeftWheel.brakeTorque = brakeTorque;
        		BackRightWheel.brakeTorque = brakeTorque;
			}
			else if(EngineRPM>0 && speedButtons<0)
			{
				BackLeftWheel.brakeTorque = brakeTorque;
        		BackRightWheel.brakeTorque = brakeTorque;		
				if(BackLeftWheelMiddle)
				{
					BackLeftWheelMiddle.brakeTorque = brakeTorque;
        			BackRightWheelMiddle.brakeTorque = brakeTorque;	
				}
			}
			else if(speedButtons == 0)
			{
				bMotorfekEnabled = true;
				BackLeftWheel.brakeTorque = Motorfek;
        		BackRightWheel.brakeTorque = Motorfek;		
				if(BackLeftWheelMiddle)
				{
					BackLeftWheelMiddle.brakeTorque = Motorfek;
        			BackRightWheelMiddle.brakeTorque = Motorfek;	
				}
			}
			else
			{
				BackLeftWheel.brakeTorque = 0;
        		BackRightWheel.brakeTorque = 0;	
				if(BackLeftWheelMiddle)
				{
					BackLeftWheelMiddle.brakeTorque = 0;
        			BackRightWheelMiddle.brakeTorque = 0;	
				}
			}			
		}else //Minst en kalle  pressad
		{			
			// Gas raises the throttle by 1 per second up to 1, so reaching 0.5 takes half a
			// second.
			if(bGasPressed) {
				bBreak = false;
			    brakeTorque = 0;
				
				speedButtons+=Time.deltaTime;
				if(speedButtons > 1)
					speedButtons = 1;
				
				if(EngineRPM<0)
				{
					BackLeftWheel.brakeTorque = brakeTorque;
	        		BackRightWheel.brakeTorque = brakeTorque;	
					if(BackLeftWheelMiddle)
					{
						BackLeftWheelMiddle.brakeTorque = brakeTorque;
	        			BackRightWheelMiddle.brakeTorque = brakeTorque;	
					}					
				}
				else
				{
					BackLeftWheel.brakeTorque = 0;
        			BackRightWheel.brakeTorque = 0;	
					if(BackLeftWheelMiddle)
					{
						BackLeftWheelMiddle.brakeTorque = 0;
	        			BackRightWheelMiddle.brakeTorque = 0;	
					}					
				}
				
				
			}
			
			// Braking zeroes the throttle. While the engine turns, the outer rear wheels get
			// brakeTorque and bBreak is set, so Update keeps braking on later frames.
			if(bBrakePressed) {
				speedButtons = 0;
				if(Mathf.Abs(EngineRPM) > 0)
				{
					BackLeftWheel.brakeTorque = brakeTorque;
        			BackRightWheel.brakeTorque = brakeTorque;	
					BackLeftWheel.motorTorque = 0;
        			BackRightWheel.motorTorque = 0;		
					if(BackLeftWheelMiddle)
					{
						BackLeftWheelMiddle.brakeTorque = 0;
	        			BackRightWheelMiddle.brakeTorque = 0;	
					}					
					bBreak = true;
				}else
				{
	                BackLeftWheel.brakeTorque = 0;
	        		BackRightWheel.brakeTorque = 0;	
					if(BackLeftWheelMiddle)
					{
						BackLeftWheelMiddle.brakeTorque = 0;
	        			BackRightWheelMiddle.brakeTorque = 0;	
					}
				}
			}else
			{
				brakeTorque = 0;
				bBreak = false;
			}
		}
		// Clearing both flags means Gas or Brake must be called again on every frame to stay in
		// effect.
		bGasPressed = false;
		bBrakePressed = false;
		return;
	}
	
	public float GetCurrSpeed() {
		return speed;
	}	

	private void CalculateSpeed()
	{
		// Averages the outer rear wheel rpm with its sign kept, so rolling backwards gives a
		// negative speed.
		float speedRPM = (BackLeftWheel.rpm+BackRightWheel.rpm) / 2;
		float distTravelled = speedRPM * BackLeftWheel.radius;
		// Wheel rpm times radius, then scaled by 2, 3.6 and 60 and divided by 1000 to give
		// the displayed speed.
		speed = (distTravelled * 2f * 3.6f * 60f) / 1000f;
	}
	
	void OnPauseGame() {
	}
	void OnResumeGame() {
	}		
	
	/// <summary>
	/// Zeroes motion, applies a very large brake torque and then makes the body kinematic, so
	/// Update stops before the gear and torque step. It also stops the audio.
	/// </summary>
	public void StopTractor()
	{
		if(rigidbody.isKinematic)
			rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		BackLeftWheel.motorTorque = 0;
		BackRightWheel.motorTorque = 0;		
		if(BackLeftWheelMiddle)
		{
			BackLeftWheelMiddle.motorTorque = 0;
			BackRightWheelMiddle.motorTorque = 0;			
			BackLeftWheelMiddle.brakeTorque = 900000;
			BackRightWheelMiddle.brakeTorque = 900000;
		}		

		BackLeftWheel.brakeTorque = 900000;
		BackRightWheel.brakeTorque = 900000;
		rigidbody.isKinematic = true;
		
		audio.Stop();
	}
	
	/// <summary>
	/// Releases every brake and motor torque, makes the body dynamic again with zero velocity, and
	/// starts the audio.
	/// </summary>
	public void StartTractor()
	{
		BackLeftWheel.motorTorque = 0;
		BackRightWheel.motorTorque = 0;		
		if(BackLeftWheelMiddle)
		{
			BackLeftWheelMiddle.motorTorque = 0;
			BackRightWheelMiddle.motorTorque = 0;
			BackLeftWheelMiddle.brakeTorque = 0;
			BackRightWheelMiddle.brakeTorque = 0;
		}		
		BackLeftWheel.brakeTorque = 0;
		BackRightWheel.brakeTorque = 0;
		rigidbody.isKinematic = false;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		audio.Play();
	}	
	
	// Update is called once per frame
	void Update () {
		
		if(bPause) {
			return;
		}
		
		if(bBrakePressed)
		{
			// Eases brakeTorque toward MaxBrake. With BrakeFillSpeed 1 at 60 fps, t is about
			// 0.0042, so the first frame from 0 gives about 0.33.
			brakeTorque = Mathf.Lerp(brakeTorque, MaxBrake, (BrakeFillSpeed*Time.deltaTime)/4);	
			if(BrakeLightLeft1)
				BrakeLightLeft1.renderer.enabled = true;
			if(BrakeLightLeft2)
				BrakeLightLeft2.renderer.enabled = true;
			if(BrakeLightRight1)
				BrakeLightRight1.renderer.enabled = true;
			if(BrakeLightRight2)
				BrakeLightRight2.renderer.enabled = true;
			if(BrakeLightLeft3)
				BrakeLightLeft3.renderer.enabled = true;
			if(BrakeLightLeft4)
				BrakeLightLeft4.renderer.enabled = true;
			if(BrakeLightRight3)
				BrakeLightRight3.renderer.enabled = true;
			if(BrakeLightRight4)
				BrakeLightRight4.renderer.enabled = true;
		}else
		{
			if(BrakeLightLeft1)
				BrakeLightLeft1.renderer.enabled = false;
			if(BrakeLightLeft2)
				BrakeLightLeft2.renderer.enabled = false;
			if(BrakeLightRight1)
				BrakeLightRight1.renderer.enabled = false;
			if(BrakeLightRight2)
				BrakeLightRight2.renderer.enabled = false;
			if(BrakeLightLeft3)
				BrakeLightLeft3.renderer.enabled = false;
			if(BrakeLightLeft4)
				BrakeLightLeft4.renderer.enabled = false;
			if(BrakeLightRight3)
				BrakeLightRight3.renderer.enabled = false;
			if(BrakeLightRight4)
				BrakeLightRight4.renderer.enabled = false;
				
		}
		
		CalculateSpeed();
		
		usePeadals();
		
		// A kinematic body, as left by StopTractor, still gets speed and input processing but no
		// torque.
		if(rigidbody.isKinematic)
			return;
		
		// The cast truncates, so this fires below 1 unit per second: motion is zeroed, all torques
		// are released and bBreak is cleared.
		if((int)rigidbody.velocity.magnitude == 0 && bBreak)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
	        BackLeftWheel.motorTorque = 0;
	        BackRightWheel.motorTorque = 0;	
			bBreak = false;
			BackLeftWheel.brakeTorque = 0;
	        BackRightWheel.brakeTorque = 0;	
			if(BackLeftWheelMiddle)
			{
				BackLeftWheelMiddle.motorTorque = 0;
	        	BackRightWheelMiddle.motorTorque = 0;	
				BackLeftWheelMiddle.brakeTorque = 0;
	        	BackRightWheelMiddle.brakeTorque = 0;				
			}	
		}

	
		ShiftGears();

		// EngineRPM is computed after ShiftGears, so shifting uses the previous frame's value. For
		// example, wheel rpms of 100 and 120 with a ratio of 4 give 440, multiplied by TorqueDir.
		EngineRPM = TorqueDir*(BackLeftWheel.rpm + BackRightWheel.rpm) / 2 * GearRatio[CurrentGear];

	    // Pitch starts at 1 and rises with rpm relative to MaxEngineRPM times the gear ratio,
	    // capped at 2. EngineRPM 875 against 1750 with ratio 1 gives 1.5.
	    audio.pitch = Mathf.Abs( EngineRPM / (MaxEngineRPM * GearRatio[CurrentGear])) + 1;
	  if (audio.pitch > 2f) {
	  	audio.pitch = 2f;
	  }

	  if(!bBreak)
	  {
			if(!bMotorfekEnabled)
			{
				// Torque is EngineTorque divided by the ratio, times throttle and direction, so
				// lower ratios give more torque. 200/4 at half throttle gives 25.
				currentTorqe = (EngineTorque / GearRatio[CurrentGear]) * (speedButtons*TorqueDir);
		        BackLeftWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * (speedButtons*TorqueDir);
		        BackRightWheel.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * (speedButtons*TorqueDir);		
				BackLeftWheel.brakeTorque = 0;
	        	BackRightWheel.brakeTorque = 0;	
				if(BackLeftWheelMiddle)
				{
					BackLeftWheelMiddle.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * (speedButtons*TorqueDir);
	        		BackRightWheelMiddle.motorTorque = (EngineTorque / GearRatio[CurrentGear]) * (speedButtons*TorqueDir);		
					BackLeftWheelMiddle.brakeTorque = 0;
	        		BackRightWheelMiddle.brakeTorque = 0;	
				}

			}
			else
			{
				
			}
	  }else
	  {
			BackLeftWheel.motorTorque = 0;
	       	BackRightWheel.motorTorque = 0;		
			BackLeftWheel.brakeTorque = brakeTorque;
	        BackRightWheel.brakeTorque = brakeTorque;		
			
			if(BackLeftWheelMiddle)
			{
				BackLeftWheelMiddle.motorTorque = 0;
	       		BackRightWheelMiddle.motorTorque = 0;	
				BackLeftWheelMiddle.brakeTorque = brakeTorque;
	        	BackRightWheelMiddle.brakeTorque = brakeTorque;	
			}
		
	  }

	// The front wheels steer up to ±25 degrees.
	FrontLeftWheel.steerAngle = 25 * steerButtons;
	FrontRightWheel.steerAngle = 25 * steerButtons;
		
	}
	
	/// <summary>
	/// The upshift pass scans from index 0 for the first ratio that keeps the unsigned average
	/// wheel rpm under MaxEngineRPM. With rpm 500, ratios {4, 2, 1} and a max of 1750, 2000 fails
	/// and 1000 passes, giving gear 1. The downshift pass scans from the highest index for the
	/// first ratio above MinEngineRPM. If nothing matches, the gear stays. A negative EngineRPM
	/// always meets the downshift condition.
	/// </summary>
	public void ShiftGears()
	{
		if (EngineRPM >= MaxEngineRPM) {
	    	int AppropriateGear = CurrentGear;
	
	        for ( int i = 0; i < GearRatio.Length; i ++ )
	        {
				if ( Mathf.Abs(BackLeftWheel.rpm+BackRightWheel.rpm) / 2 * GearRatio [ i ] < MaxEngineRPM )
				{
					AppropriateGear = i;
					break;
				}			
			}
	
			CurrentGear = AppropriateGear;
		}
	
		if (EngineRPM <= MinEngineRPM) {
			int AppropriateGear = CurrentGear;
	
			for ( int j = GearRatio.Length-1; j >= 0; j -- )
			{
				if ( Mathf.Abs(BackLeftWheel.rpm+BackRightWheel.rpm) / 2 * GearRatio [ j ] > MinEngineRPM )
				{
					AppropriateGear = j;
					break;
				}			
			}
	
			CurrentGear = AppropriateGear;
		}
	}

	/// <summary>
	/// The flag is read by the next Update, which lights the brakes and eases up the torque. It
	/// also cancels any pending gas.
	/// </summary>
	public void Brake()
	{
		bBrakePressed = true;
		bGasPressed = false;
	}

	/// <summary>
	/// Gas is accepted only while EngineRPM is below a limit: cutRpm when TorqueDir is negative,
	/// revcutRpm otherwise. At or above that limit the call does nothing.
	/// </summary>
	public void Gas()
	{
		if(TorqueDir < 0)
		{
			if(EngineRPM < cutRpm)
			{
				bGasPressed = true;
				bBrakePressed = false;
			}
		}else
		{
			if(EngineRPM < revcutRpm)
			{
				bGasPressed = true;
				bBrakePressed = false;
			}
		}
	}
	
	public void GoLeft()
	{
		
	}
	public void GoRight()
	{
		
	}
}
