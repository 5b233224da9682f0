/*
 * Turns clicks and taps on on-screen gas, brake and gear objects into wheel torque for the player
 * car. Each Update runs only while the game is started and neither paused nor over. It casts rays
 * from the camera named hcamera through the mouse in the editors, or through every touch
 * elsewhere, and updates the apply_gas, apply_brakes and isForwardGear flags. Those flags become
 * motor or brake torque on four wheel colliders; steering comes from a field or the accelerometer,
 * and the wheel meshes are spun to match. A looping idle sound's pitch follows the gas pedal, and
 * isGameStarted(true) must be called before any input is read.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	
	/// <summary>
	/// wheels holds the four WheelCollider objects read by GetCollider: 0 and 1 steer, and 2 and 3
	/// always take drive. frdisks holds the two steered meshes and tyre the four spinning ones.
	/// </summary>
	public Transform[] frontwheels, rearwheels, wheels, frdisks, tyre, handle;
	GameObject car;
	public Vector3 Center_of_Mass;
	public Vector3 Center_of_Mass_Break;
	/// <summary>
	/// Recomputed every frame: 0.6 or -0.6 from the gas pedal, then scaled by enginePower into the
	/// motor torque.
	/// </summary>
	public float power = 0.0f;
	public float enginePower = 30.0f;
	public float brake = 0.0f;
	public float steer = 0.0f;
	public float maxSteer = 30.0f;
	public float divider = 30.0f;
	/// <summary>
	/// Selects the sign of power; flipped by each press on the gear lever.
	/// </summary>
	public bool isForwardGear;
	private string gearstring = "Forward";
	private int keypressed = 0;
	
	public GameObject gas, breakpad, gear, gear_base;
	private Camera hcamera;
	private bool front = false;
	private bool back = false;
	private bool apply_gas = false;		
	private bool apply_brakes = false;
	private bool isPaused = false;
	private bool isCollisionEnable = true;
	private string previousCollider = string.Empty ;
	//------------------
	private bool animat = false;
	
	private CarController carscript;
	
	private Vector3 v3StartRot = Vector3.zero;
	private Vector2 v2Axis = Vector2.zero;
	private float fStartAngle = 0f;
	private bool flag;
	
	private Vector2 lastMousePosition;
	
	public float totalRotation = 0f;
	
	private bool reachedMaxRotation;
	private bool isMouseUp;
	private RuntimePlatform platform;
	private RaycastHit hitt;
	public int i=0;

    public GameObject lights;
    public GameObject light1;
    public GameObject light2;

    private RaycastHit hit;
    private RaycastHit hit2;
    private Ray ray;

	private bool isGameOver;
	
	private WheelHit whit;
	public bool isFourWheelDrive;
	
	private bool isGameStart;
	private bool touchDown;
	
	void Start () {
        
        // Starting the collision clock here lets the check at the end of Update turn collisions
        // back on half a second after load.
        timeToCollide = Time.timeSinceLevelLoad;
        isCollisionEnable = true;
		rigidbody.centerOfMass = Center_of_Mass;
        isForwardGear = true;
		apply_gas = false;
		apply_brakes = false;
		// The OSX and Windows editors take the mouse path, all others the touch path; iPhone and
		// Android also clear pedals when no finger is down.
		platform = Application.platform;
		
		carscript = (CarController)transform.GetComponent("CarController");
		flag = false;
		isGameStart = false;
		gas = GameObject.Find("Gas");
		breakpad = GameObject.Find("Break");
		gear = GameObject.Find("Gearlevel");
        gear_base = GameObject.Find("Gear_Base");
		breakpad.transform.localScale = new Vector3 (7.5f, 7.5f, 7f);
		gas.transform.localScale = new Vector3(4f, 4f, 4f);
		// If several cameras are named hcamera the last one wins; Update needs one to exist, since
		// every ray is cast from it.
		for (int i = 0; i < Camera.allCameras.Length; i++)
		{
			if (Camera.allCameras[i].name == "hcamera")
			{
				hcamera = Camera.allCameras[i];
			}
		}		
		// These overwrite any inspector values, so engine power is 65 when play begins.
		divider = 18f;
		enginePower = 65;
		// Only a stored value of exactly 1 enables four-wheel drive; a missing key reads as 0.
		isFourWheelDrive = PlayerPrefs.GetInt("fourwheeldrive") ==1?true:false;
    #region Sounds

        sound_carIdle = (AudioClip)Resources.Load("Sounds/Car Idle", typeof(AudioClip));
        handleTexture = (Texture2D)Resources.Load("handle", typeof(Texture2D));
        
        carIdle_audio = gameObject.AddComponent<AudioSource>();
        carIdle_audio.clip = sound_carIdle;
        carIdle_audio.playOnAwake = false;
        carIdle_audio.volume = 1;
        carIdle_audio.loop = true;
        // The idle loop begins two seconds after start; on touch platforms its pitch, and the gas
        // it re-asserts, only change once it is playing.
        carIdle_audio.PlayDelayed(2);
        #endregion
	}
	/// <summary>
	/// Until this is called with true, Update skips all input and torque work; passing false hides
	/// the pedals and gear again.
	/// </summary>
	public void isGameStarted (bool started)
	{
		isGameStart = started;
		gas.SetActive(started);
		breakpad.SetActive(started);
		gear.SetActive(started);
        gear_base.SetActive(started);
	}
	
	void Update ()
	{
        if (!isPaused && !isGameOver && isGameStart)
        {
            ray = hcamera.ScreenPointToRay(Input.mousePosition);
            if (Input.touchCount > 0)
            {
                ray = hcamera.ScreenPointToRay(Input.GetTouch(0).position);
            }
            // Restored each frame because braking moves the center of mass to Center_of_Mass_Break
            // further down.
            rigidbody.centerOfMass = Center_of_Mass;
            

            gas.transform.localRotation = Quaternion.Euler(90, 180, 0f);
            breakpad.transform.localRotation = Quaternion.Euler(90, 180, 0f);
            
            // power and brake are zeroed every frame and rebuilt from the persistent apply_gas and
            // apply_brakes flags, so a held pedal keeps working without new input events.
            power = 0;
            brake = 0;
            int tCount = Input.touchCount;
            if (tCount == 0)
            {
                // With no finger on the screen both pedal flags are cleared, so a finger that
                // lifted off outside a pedal cannot leave gas or brake on.
                if (platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer)
                {
                    power = 0;
                    brake = 0;
                    apply_brakes = false;
                    apply_gas = false;
                }
            }
            touchDown = false;
            if (platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor)
            {
                ray = hcamera.ScreenPointToRay(Input.mousePosition);
                // A pedal is let go wherever the button is released, on it or off it.
                if (Input.GetMouseButtonUp(0))
                {
                    apply_brakes = false;
                    apply_gas = false;
                }
                if (Physics.Raycast(ray, out hit))
                {
                    // Gas responds on every frame the button is held over it. Brake and gear
                    // respond only on the frame the button goes down, and the brake then stays on
                    // through its flag until release.
                    if (Input.GetMouseButton(0) && hit.collider.gameObject.name == "Gas")
                    {
                        apply_gas = true;
                        apply_brakes = false;
                    }
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (hit.collider.gameObject.name == "Break")
                        {
                            apply_brakes = true;
                            apply_gas = false;
                        }
                        if (hit.collider.gameObject.name == "Gearlevel")
                        {
                            // The animation reflects the gear being left: forward plays
                            // GearDownAnimation, reverse plays GearUpAnimation, and the flag is
                            // flipped afterwards.
                            if (isForwardGear)
                            {
                                hit.collider.gameObject.animation.Play("GearDownAnimation");
                            }
                            else
                            {
                                hit.collider.gameObject.animation.Play("GearUpAnimation");
                            }

                            isForwardGear = !isForwardGear;
                        }
                    }
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (Physics.Raycast(ray, out hit))
                        {
                            if (hit.collider.gameObject.name == "Gas" || hit.collider.gameObject.name == "Break")
                            {
                                power = 0;
                                brake = 0;
                                apply_brakes = false;
                                apply_gas = false;
                            }
                        }
                    }
                }
                if (touchDown)
                {
                    if (carIdle_audio.pitch <= 1.4)
                    {
                        carIdle_audio.pitch += 0.01f;
                    }

                }
                else if (!touchDown)
                {
                    if (carIdle_audio.pitch > 1.0)
                    {
                        carIdle_audio.pitch -= 0.02f;
                    }
                    else if (carIdle_audio.pitch < 0)
                    {
                        carIdle_audio.pitch = 0;
                    }
                }
            }
            else
            {

                // First pass: a Began phase on gas, brake or the gear lever presses it. An Ended
                // phase on gas or brake releases both pedals and switches the brake lights off.
                for (int i = 0; i < tCount && !isGameOver; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    ray = hcamera.ScreenPointToRay(touch.position);
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (touch.phase == TouchPhase.Began)
                        {
                            if (hit.collider.gameObject.name == "Gas")
                            {
                                apply_gas = true;
                                apply_brakes = false;
                            }
                            if (hit.collider.gameObject.name == "Break")
                            {
                                apply_brakes = true;
                                apply_gas = false;
                                lights.SetActive(true);
                            }

                            if (hit.collider.gameObject.name == "Gearlevel")
                            {
                                if (isForwardGear)
                                {
                                    hit.collider.gameObject.animation.Play("GearDownAnimation");
                                }
                                else
                                {
                                    hit.collider.gameObject.animation.Play("GearUpAnimation");
                                }

                                isForwardGear = !isForwardGear;
                            }
                        }
                        if (touch.phase == TouchPhase.Ended)
                        {
                            if (hit.collider.gameObject.name == "Gas" || hit.collider.gameObject.name == "Break")
                            {
                                lights.SetActive(false);
                                power = 0;
                                brake = 0;
                                apply_brakes = false;
                                apply_gas = false;
                            }
                        }

                    }
                }

                touchDown = false;

                // Second pass only asks whether any finger is over Gas this frame, stopping at the
                // first one found.
                for (int i = 0; i < tCount && !isGameOver; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    ray = hcamera.ScreenPointToRay(touch.position);
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider.gameObject.name == "Gas")
                        {
                            touchDown = true;
                            break;
                        }

                    }
                }
                if (carIdle_audio.isPlaying)
                {
                    if (touchDown)
                    {

                        // While gas is held, pitch rises 0.01 per frame until it passes 1.4, which
                        // takes about 41 frames from 1.0; after that the flag is not re-set here
                        // but persists.
                        if (carIdle_audio.pitch <= 1.4)
                        {
                            carIdle_audio.pitch += 0.01f;
                            apply_gas = true;
                            apply_brakes = false;
                        }

                    }
                    else if (!touchDown && carIdle_audio.pitch >= 1.0)
                    {
                        // With no finger on Gas, pitch falls 0.02 per frame while at or above 1.0
                        // and the gas flag is dropped; below 1.0 this branch does nothing.
                        carIdle_audio.pitch -= 0.02f;
                        power = 0;
                        brake = 0;
                        apply_gas = false;
                    }

                }
            }

            #region Power
            // Gas takes priority: brake torque is only built when the gas flag is off.
            if (apply_gas)
            {

                gas.transform.localRotation = Quaternion.Euler(65, 180, 0f);

                if (isForwardGear)
                {
                    // Example: forward gear gives 0.6, which the scaling below turns into 0.6 * 65
                    // = 39 motor torque; reverse gives -39.
                    power = 0.6f;
                }
                else
                {
                    power = -0.6f;
                }

            }
            else if (apply_brakes)
            {
                breakpad.transform.localRotation = Quaternion.Euler(65, 180, 0f);
                rigidbody.centerOfMass = Center_of_Mass_Break;
                // Brake torque scales with the car's mass, so a mass of 1000 gives 90.
                brake = rigidbody.mass * 0.09f;

            }
            power = power * enginePower * 1f;
            #endregion
            // A stored steering value of 0, or no stored value, uses the public steer field. Any
            // other value uses tilt, so an acceleration.x of 0.5 gives a 10 degree steer angle on
            // both front colliders.
            if (PlayerPrefs.GetInt("steering") == 0)
            {
                GetCollider(0).steerAngle = steer;
                GetCollider(1).steerAngle = steer;
            }
            else
            {
                GetCollider(0).steerAngle = Input.acceleration.x * 20f;
                GetCollider(1).steerAngle = Input.acceleration.x * 20f;
            }
            if (brake > 0)
            {
                GetCollider(0).brakeTorque = brake;
                GetCollider(1).brakeTorque = brake;
                GetCollider(2).brakeTorque = brake;
                GetCollider(3).brakeTorque = brake;
                // Drive is cut while braking so brake and motor torque do not fight.
                GetCollider(0).motorTorque = 0;
                GetCollider(1).motorTorque = 0;
                GetCollider(2).motorTorque = 0;
                GetCollider(3).motorTorque = 0;

            }
            else
            {
                GetCollider(0).brakeTorque = 0;
                GetCollider(1).brakeTorque = 0;
                GetCollider(2).brakeTorque = 0;
                GetCollider(3).brakeTorque = 0;
                // Rear colliders 2 and 3 are always driven; the front pair gets the same torque
                // only with four-wheel drive.
                GetCollider(2).motorTorque = power;
                GetCollider(3).motorTorque = power;
                if (isFourWheelDrive)
                {
                    GetCollider(0).motorTorque = power;
                    GetCollider(1).motorTorque = power;
                }
            }

            //Steering Wheel rotating
            frdisks[0].localRotation = Quaternion.Euler(0, GetCollider(0).steerAngle, 0);
            frdisks[1].localRotation = Quaternion.Euler(0, GetCollider(1).steerAngle, 0);
            // rpm times 6 is degrees per second (360 / 60), so 100 rpm over a 0.02 s frame turns
            // the mesh 12 degrees.
            tyre[0].Rotate(GetCollider(0).rpm * 6 * Time.deltaTime, 0, 0);
            tyre[1].Rotate(GetCollider(1).rpm * 6 * Time.deltaTime, 0, 0);
            tyre[2].Rotate(GetCollider(2).rpm * 6 * Time.deltaTime, 0, 0);
            tyre[3].Rotate(GetCollider(3).rpm * 6 * Time.deltaTime, 0, 0);

            // Collisions come back once more than half a second has passed since timeToCollide.
            if (Time.timeSinceLevelLoad - timeToCollide > 0.5f && !isCollisionEnable)
            {
                isCollisionEnable = true;
            }



        }
    }

    // AudioSources and Audioclip Variables
    public AudioClip sound_carIdle;
    /// <summary>
    /// Replaced in Start by an AudioSource added to this object, so any inspector value is
    /// overwritten.
    /// </summary>
    public AudioSource carIdle_audio;
    public AudioClip crashsound;
    private float timeToCollide;
    

    #region Sounds Stopper



    public void stopAllSounds()
    {
        carIdle_audio.Stop();
    }











    #endregion
		
		//--------------------WHEEL COLLIDER---------------------
		WheelCollider GetCollider(int n)
		{
		// Fetches the component on every call; n must be 0 to 3 and wheels[n] must carry a
		// WheelCollider.
		return wheels[n].gameObject.GetComponent<WheelCollider>();
		}
		//----------------------END OF WHEEL COLLIDER----------------
private Texture2D handleTexture;
	
	
	/// <summary>
	/// Sets isPaused so Update does nothing, clears both pedals and holds all four wheels with ten
	/// times the driving brake (mass * 0.9). Passing false leaves these torques in place until the
	/// next Update rewrites them.
	/// </summary>
	private void Pause (bool val)
	{
		isPaused = val;
		power = 0;
		brake = 0;
		apply_brakes = false;
		apply_gas = false;
		GetCollider(0).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider(1).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider(2).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider(3).brakeTorque = rigidbody.mass * 0.9f;
		GetCollider(0).motorTorque = 0f;
		GetCollider(1).motorTorque = 0f;
		GetCollider(2).motorTorque = 0f;
		GetCollider(3).motorTorque = 0f;
	}
	public GameObject tank;
	
	
	private void SetGameOverWithCrash (bool val)
	{
		// Game over stops Update's input handling and also ends both touch loops early.
		isGameOver = val;
	}

	// A box the car touches (a trigger named Box<n>) is handed to the Controller, which loads it.
	void OnTriggerEnter (Collider other)
	{
		// Everything after the first three characters is parsed as the box number, so Box12 sends
		// 12; a non-numeric suffix makes int.Parse throw.
		if (other.gameObject.name.StartsWith ("Box"))
		{
			((Controller)FindObjectOfType(typeof(Controller))).SendMessage("loadBoxes", int.Parse(other.gameObject.name.Substring(3)));
		}
	}


    /// <summary>
    /// These three helpers look only at the first touch and report its phase for the current frame.
    /// </summary>
    private bool isTouchDown()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                return true;
            }
        }
        return false;
    }

    private bool isTouchMoved()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                return true;
            }
        }
        return false;
    }

    private bool isTouchEnded()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                return true;
            }
        }
        return false;
    }

}
