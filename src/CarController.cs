/*
 * Drives a wheel-collider vehicle from three on-screen pads (gas, brake, gear) that are hit by
 * raycasts from hcamera, using the mouse on editor platforms and touches elsewhere. Start anchors
 * the pads to the right screen edge, reads the steering and four-wheel-drive settings from
 * PlayerPrefs, and adds a looping idle engine sound whose pitch rises while gas is held. Each
 * Update turns the persistent apply_gas and apply_brakes flags into power and brake values, then
 * writes steer, brake and motor torque to the four wheel colliders. Update only runs once
 * isGameStarted(true) has been called and while neither Pause nor game over has stopped it.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	
	public Transform[] wheels;
	public Transform[] frdisks;
	public Transform[] tyre;
	GameObject car;
	public Vector3 Center_of_Mass;
	public Vector3 Center_of_Mass_Break;
	
	public float maxSteer = 30;
	public float divider = 30;

	public float enginePower;
	public float power;
	public float brake;
	public float steer;
	
	public bool isForwardGear;
	private int keypressed = 0;
	public GameObject GasPad;
	public GameObject BreakPad;
	public GameObject GearPad;
	
	public Sprite gearForward;
	public Sprite gearReverse;
	
	public Camera hcamera;
	private bool front;
	private bool back;
	private bool apply_gas = false;
	private bool apply_brakes = false;
	private bool isPaused = false;
	private bool animat = false;
	private CarController carscript;
	void Start()
	{
        // Time.timeScale persists across scene loads, so a scene loaded while paused would
        // otherwise stay frozen.
        Time.timeScale = 1; 

        if (Application.platform == RuntimePlatform.Android)
        {
            Ads_Manager.ShowInterstitial();

        }
		isOutSideGameStarted = true;
		// Update does nothing until isGameStarted(true) is called from outside.
		isGameStart = false;
		
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		timeToCollide = Time.timeSinceLevelLoad;
		
		isCollisionEnable = true;
		iscollided = false;
		rigidbody.centerOfMass = Center_of_Mass;
		isForwardGear = true;
		apply_gas = false;
		apply_brakes = false;
		platform = (int)Application.platform;
		carscript = (CarController)this.transform.GetComponent("CarController");
		
		flag = false;
		
		////////////////Drive//////////////////////
		
		Vector3 thisScreenPosition = hcamera.WorldToScreenPoint(GasPad.transform.position);
		// Each pad keeps its screen height and depth but is moved to Screen.width minus the
		// Utils.getX offset, anchoring the three pads to the right edge of the screen.
		thisScreenPosition.x = ( Screen.width - Utils.getX(70));
		Vector3 currentPosition = hcamera.ScreenToWorldPoint(thisScreenPosition);
		
		
		GasPad.transform.position = currentPosition;
		
		thisScreenPosition = hcamera.WorldToScreenPoint(BreakPad.transform.position);
		thisScreenPosition.x = ( Screen.width - Utils.getX(180));
		currentPosition = hcamera.ScreenToWorldPoint(thisScreenPosition);
		BreakPad.transform.position = currentPosition;
		
		
		thisScreenPosition = hcamera.WorldToScreenPoint(GearPad.transform.position);
		thisScreenPosition.x = ( Screen.width - Utils.getX(80));
		currentPosition = hcamera.ScreenToWorldPoint(thisScreenPosition);
		GearPad.transform.position = currentPosition;
		
		
		// Example: the default stored 15 gives 270 / 15 = 18; a stored 30 gives 9.
		divider = (270f/PlayerPrefs.GetInt ("steer", 15)) ;
		// Four-wheel drive is on only when the stored value is exactly 1.
		isFourWheelDrive = (PlayerPrefs.GetInt("fourwheeldrive") == 1)?true:false;
		sound_carIdle = Resources.Load("Sounds/Car Idle", typeof(AudioClip)) as AudioClip;
		handleTexture = Resources.Load ("handle", typeof(Texture2D)) as Texture2D;
		
		// A fresh AudioSource is added on each Start, and its pitch later serves as the engine-rev
		// indicator.
		carIdle_audio = this.transform.gameObject.AddComponent<AudioSource>();
		carIdle_audio.clip = sound_carIdle;
		carIdle_audio.playOnAwake = false;
		carIdle_audio.rolloffMode = AudioRolloffMode.Linear;
		carIdle_audio.volume = 0.6f;
		carIdle_audio.loop = true;
		// The 2-second delay matters in the touch path, which changes pitch and gas only while
		// this source is playing.
		carIdle_audio.PlayDelayed(2f);
	}
	
	public void SoundPlayOneTime()
	{
		soundPlay = false;
		soundStopFlag = true;
		
	}
	
	public void SoundStop()
	{
		carIdle_audio.Stop();
		soundStopFlag = false;
		soundPlay = true;
	}
	
	public void isGameStarted(bool temp)
	{
		isGameStart = temp;
	}
	public void Default()
	{
		// Only the sprite is reset; isForwardGear keeps its current value.
		GearPad.GetComponent<SpriteRenderer>().sprite = gearForward;
	}
	
	void Update ()
	{
		// Escape loads scene 1 even while paused or before the game starts.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(1);
		}
		// When this gate is closed, the wheel colliders keep whatever torques were last written to
		// them.
		if(isPaused == false && isGameOver == false && isGameStart == true)
		{
            
			Ray ray = hcamera.ScreenPointToRay(Input.mousePosition);
			if(Input.touchCount>0)
			{
				ray = hcamera.ScreenPointToRay(Input.GetTouch(0).position);
			}
			rigidbody.centerOfMass = Center_of_Mass;
			
			// Pads are drawn flat each frame and tilted 30 degrees further only while their apply
			// flag is set.
			GasPad.transform.localRotation = Quaternion.Euler(0,0,0);
			BreakPad.transform.localRotation = Quaternion.Euler (0,0,0);
			
			// power and brake are rebuilt every frame, while apply_gas and apply_brakes persist
			// until a release clears them.
			power = 0;
			brake = 0;
			
			
			int i = 0;
			int touchCount = Input.touchCount;
			
			if(touchCount == 0)
			{
				// With no touches, mobile platforms always release both pads; other platforms
				// release only when the left mouse button is up, so a held click keeps its pad
				// active.
				if(platform==(int)RuntimePlatform.Android || platform == (int)RuntimePlatform.IPhonePlayer || Input.GetMouseButton(0) == false)
				{
					power = 0;
					brake =0;
					apply_brakes = false;
					apply_gas = false;
				}
			}
			
			touchDown = false;
			
			// Editor platforms read the mouse; every other platform, desktop builds included,
			// takes the touch branch.
			if(platform == (int)RuntimePlatform.OSXEditor || platform == (int)RuntimePlatform.WindowsEditor)
			{
				ray = hcamera.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray, out hit))
				{
					// Gas reacts on every frame the button is held, but brake and gear react only
					// on the press frame, so one click toggles the gear once.
					if(Input.GetMouseButton(0))
					{
						if(hit.collider.gameObject == hornButton)
						{
							if(EngineStart == false)
							{
								audio.PlayOneShot(hornSound);
							}
						}
						if(hit.collider.gameObject == GasPad)
						{
							print (hit.collider.gameObject.name);
							apply_gas = true;
							apply_brakes = false;
							touchDown = true;
							
						}
					}
					
					if(Input.GetMouseButtonDown(0))
					{
						if(hit.collider.gameObject == BreakPad)
						{
							print (hit.collider.gameObject.name);
							apply_brakes = true;
							apply_gas = false;
						}
						
						
						
						
						if(hit.collider.gameObject == GearPad)
						{
							print (hit.collider.gameObject.name);
							if(isForwardGear == true)
							{
								hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = gearReverse;
							}
							else
							{
								hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = gearForward;
							}
							
							isForwardGear = !isForwardGear;
							
							
						}
						
					}
					
					if(Input.GetMouseButtonUp(0))
					{
						
						// Clears both pads only when the release lands over the gas or brake pad.
						if(Physics.Raycast(ray, out hit))
						{
							if(hit.collider.gameObject == GasPad || hit.collider.gameObject == BreakPad)
							{
								power = 0;
								brake =0;
								apply_brakes = false;
								apply_gas = false;
							}
						}
						
						
					}
				}
				
				// Pitch rises 0.01 per frame up to about 1.41 while gas is held and falls 0.02 per
				// frame while above 1; example: from 1.4 it takes about 20 frames to drop to 1.
				if(touchDown == true)
				{
					if(carIdle_audio.pitch <= 1.4f)
					{
						carIdle_audio.pitch = carIdle_audio.pitch + 0.01f;
					}
				}
				else if(touchDown == false)
				{
					
					if(carIdle_audio.pitch > 1)
					{
						carIdle_audio.pitch = carIdle_audio.pitch - 0.02f;
					}
					else if(carIdle_audio.pitch < 0)
					{
						carIdle_audio.pitch = 0;
					}
				}
				
				
			}
			
			else
			{
				// Every touch is handled in order, so a later touch in the same frame can override
				// flags set by an earlier one; Began presses a pad and Ended over gas or brake
				// releases both.
				for(i = 0;i<touchCount;i++)
				{
					Touch touch;
					if(isGameOver == false)
					{
						touch = Input.GetTouch (i);
						Ray raytouch = hcamera.ScreenPointToRay (touch.position);
						if(Physics.Raycast(raytouch, out  hit))
						{
							if(touch.phase == TouchPhase.Began)
							{
								if(hit.collider.gameObject == hornButton)
								{
									if(StartTheCar == true)
									{
										audio.PlayOneShot(hornSound);		
									}
								}
								if(hit.collider.gameObject == GasPad)
								{
									apply_gas = true;
									apply_brakes = false;
									touchDown = true;
								}
								if(hit.collider.gameObject == BreakPad)
								{
									
									apply_brakes = true;
									apply_gas = false;
									
									
								}
								
								if(hit.collider.gameObject == GearPad)
								{
									
									if(isForwardGear == true)
									{
										hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = gearReverse;
									}
									else
									{
										hit.collider.gameObject.GetComponent<SpriteRenderer>().sprite = gearForward;
									}
									
									isForwardGear = !isForwardGear;
									
									
								}
							}
							if(touch.phase == TouchPhase.Ended)
							{
								if(hit.collider.gameObject == GasPad || hit.collider.gameObject == BreakPad)
								{
									power = 0;
									brake =0;
									apply_brakes = false;
									apply_gas = false;
								}
							}
						}
					}
					
				}
				// touchDown is recomputed from scratch: true if any current touch, in any phase,
				// lies over the gas pad.
				touchDown = false;
				i = 0;
				for(i = 0;i<touchCount;i++)
				{
					Touch touch;
					if(isGameOver == false)
					{
						touch = Input.GetTouch(i);
						Ray raytouch = hcamera.ScreenPointToRay(touch.position);
						if(Physics.Raycast(raytouch, out  hit))
						{
							if(hit.collider.gameObject == GasPad)
							{
								touchDown = true;
								break;
							}
							
						}
					}
				}

				// Both branches need the idle source to be playing; a held gas touch keeps
				// apply_gas on while pitch is 1.4 or under, and with no gas touch apply_gas is
				// cleared only while pitch is 1 or above.
				if(carIdle_audio.isPlaying && touchDown == true)
				{
					if(carIdle_audio.pitch <= 1.4f)
					{
						carIdle_audio.pitch = carIdle_audio.pitch + 0.01f;
						apply_gas = true;
						apply_brakes = false;
					}
				}
				else if(carIdle_audio.isPlaying && touchDown == false)
				{
					
					if(carIdle_audio.pitch >= 1)
					{
						carIdle_audio.pitch = carIdle_audio.pitch - 0.02f;
						power = 0;
						brake = 0;
						apply_gas = false;
					}
				}
			}
			
			// Gas at a squared speed of 10 or more (about 3.16 units per second), while not
			// already marked forward, brakes for one frame with 0.5% of the mass and then marks
			// forward, so later frames give power. Example: a mass of 1000 gives brake torque 5
			// for that frame.
			if(apply_gas == true)
			{
				
				GasPad.transform.localRotation = Quaternion.Euler(30f,0,0);
				
				if(rigidbody.velocity.sqrMagnitude >= 10 && isGoingForward == false)
				{
					brake = rigidbody.mass*0.005f;
					isGoingReverse = false;
					isGoingForward = true;
				}
				else
					power = isForwardGear ? 0.6f : -0.6f;
			}
			else if(apply_brakes == true)
			{
				
				BreakPad.transform.localRotation = Quaternion.Euler(30,0,0);
				
				print (rigidbody.velocity.sqrMagnitude);
				// Mirrors the gas case using isGoingReverse; outside it, the brake pad drives
				// backwards at -0.6 whatever the gear.
				if(rigidbody.velocity.sqrMagnitude >= 10 && isGoingReverse == false)
				{
					brake = rigidbody.mass*0.005f;
					isGoingReverse = true;
					isGoingForward = false;
				}
				else
					power = -0.6f;
			}
			
	
			// Example: 0.6 * enginePower 500 gives 300 motor torque, or -300 from the brake pad or the
			// gas pad in reverse gear.
			power =  power  * enginePower;
			
			// Colliders 0 and 1 steer; steer is a public field that this class never writes.
			GetCollider(0).steerAngle = steer;
			GetCollider(1).steerAngle = steer;
			
			// Any brake holds all four wheels and cuts the motor on colliders 2 and 3; otherwise
			// brakes are released and power drives 2 and 3, plus 0 and 1 in four-wheel drive.
			if(brake>0)
			{
				
				GetCollider(0).brakeTorque = brake;
				GetCollider(1).brakeTorque = brake;
				GetCollider(2).brakeTorque = brake;
				GetCollider(3).brakeTorque = brake;
				
				GetCollider(2).motorTorque = 0;
				GetCollider(3).motorTorque = 0;
				
			}
			
			else
			{
				GetCollider(0).brakeTorque = 0;
				GetCollider(1).brakeTorque = 0;
				GetCollider(2).brakeTorque = 0;
				GetCollider(3).brakeTorque = 0;
				
				GetCollider(2).motorTorque = power;
				GetCollider(3).motorTorque = power;
				
				if(isFourWheelDrive == true )
				{
					GetCollider(0).motorTorque = power;
					GetCollider(1).motorTorque = power;
				}
				
			}
			
			
			// Setting 0 turns the front disks with the wheel colliders; any other value turns them
			// by tilt, so an acceleration.x of 0.5 gives 10 degrees.
			if(PlayerPrefs.GetInt("steering") == 0)
			{
				frdisks[0].localRotation = Quaternion.Euler(0,GetCollider(0).steerAngle, 0); 
				frdisks[1].localRotation = Quaternion.Euler(0,GetCollider(1).steerAngle,0); 
			}
			else
			{
				frdisks[0].localRotation = Quaternion.Euler(0,Input.acceleration.x * 20,0); 
				frdisks[1].localRotation = Quaternion.Euler(0,Input.acceleration.x * 20,0); 
			}
			
			foreach(Transform ty in tyre)
			{
				// rpm times 6 is degrees per second (360 / 60); every tyre follows collider 0, so
				// 100 rpm spins each one at 600 degrees per second.
				ty.Rotate(GetCollider(0).rpm*6*Time.deltaTime,0,0);
			}
			
			// Re-enables collisions once more than 0.5 s have passed since timeToCollide.
			if(Time.timeSinceLevelLoad - timeToCollide >0.5f && isCollisionEnable == false)
			{
				isCollisionEnable = true;
			}
		}
	}
	
	
	public void stopAllSounds()
	{
		carIdle_audio.Stop();
	}
	
	WheelCollider GetCollider(int n)
	{
		// Looks the WheelCollider up on each call; wheels needs at least four entries, each
		// carrying one.
		return wheels[n].gameObject.GetComponent<WheelCollider>();
	}
	
	
	
	public void Pause(bool val)
	{
		isPaused = val;
		power = 0;
		brake = 0;
		apply_brakes = false;
		apply_gas = false;
		// Example: a mass of 1000 gives 900 brake torque on every wheel; after Pause(false) it
		// stays until Update next writes brakeTorque.
		GetCollider(0).brakeTorque = rigidbody.mass*0.9f;
		GetCollider(1).brakeTorque = rigidbody.mass*0.9f;
		GetCollider(2).brakeTorque = rigidbody.mass*0.9f;
		GetCollider(3).brakeTorque = rigidbody.mass*0.9f;
		
		GetCollider(0).motorTorque = 0;
		GetCollider(1).motorTorque = 0;
		GetCollider(2).motorTorque = 0;
		GetCollider(3).motorTorque = 0;
	}
	
	void SetGameOverWithCrash(bool val)
	{
		isGameOver = val;
	}
	
	
	private int platform;
	private RaycastHit hitt;
	public int i;
	private bool flag;
	private Vector2 lastMousePosition;
	public float totalRotation = 0;
	private bool reachedMaxRotation = false;
	private bool isMouseUp = false;
	
	
	private RaycastHit hit;
	private RaycastHit hit2;
	private Ray ray ;
	private bool isGameOver = false;
	WheelHit whit;
	
	
	private Vector3 v3StartRot;
	private Vector2 v2Axis;
	float fStartAngle;
	
	private bool touchDown ;
	
	Texture2D handleTexture;
	
	RaycastHit hitinside;
	
	#region ClickFunction
	
	bool StartTheCar = true;
	public AudioClip Carignition;
	public GameObject StartTheCarText;
	public GameObject hornButton;
	public AudioClip hornSound;
	public float Brake;
	bool iscollided = false;
	
	#endregion ClickFunction
	
	public float forceStrength;
	
	void OnCollisionEnter(Collision collision)
	{
		
	}
	
	void OnCollisionStay(Collision collision)
	{
		
	}
	
	private string previousCollider = string.Empty;
	
	/// <summary>
	/// Record the last direction chosen by the pads, so the one-frame brake happens once per change
	/// of direction.
	/// </summary>
	bool isGoingForward = false;
	bool isGoingReverse = false;
	string gearstring = "Forward";
	
	public bool isFourWheelDrive;
	
	public bool isGameStart = false;
	
	
	public static bool isOutSideGameStarted;
	
	public AudioClip sound_carIdle;
	public AudioSource carIdle_audio;
	bool isCollisionEnable = true;
	public AudioClip crashsound;
	float timeToCollide = 0;
	
	bool EngineStart = false;
	
	
	public bool soundPlay = true;
	public bool soundStopFlag = true;
	
	
	/// <summary>
	/// These three helpers look only at the first touch and return false when there are no touches.
	/// </summary>
	bool isTouchDown()
	{
		
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				return true;
			}
		}
		return false;
	}
	
	
	
	
	bool isTouchMoved()
	{
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				return true;
			}
		}
		return false;
	}
	
	
	
	
	
	
	bool isTouchEnded()
	{
		
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				return true;
			}
		}
		return false;
	}
}
