/*
 * Drives a three-wheeled player vehicle and scores its tricks. Start caches HUD objects by name
 * for the current GameManager.gameMode and launches two endless per-frame coroutines.
 * keyboard_checker handles air flips, jump, reset, mirror turn and teleport. trick_checker decides
 * whether the car is airborne, counts spin and hang time, brakes, refreshes the Trick HUD and
 * sizes the exhaust. FixedUpdate turns input into motorSpeed and pushes it into the three
 * WheelTrike scripts that Main wires up, so Main has to run before FixedUpdate first uses them,
 * while trigger and collision callbacks award pickups and track ground contact through shared
 * static GameManager fields.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CarTrike : MonoBehaviour {
	
	//objects module
	public ParticleEmitter exhaust_l; //exhaust
	public ParticleEmitter exhaust_r;
	/// <summary>
	/// Effect prefabs that are instantiated at the car or at a pickup; they are never attached to
	/// the car.
	/// </summary>
	public ParticleEmitter teleport_particle; //bonus particles
	public ParticleEmitter pink_particles;
	public ParticleEmitter green_particles;
	public ParticleEmitter yellow_particles;
	public ParticleEmitter blue_particles;
	public ParticleEmitter red_particles;
	/// <summary>
	/// Only the AudioSource on each of these Transforms is used.
	/// </summary>
	public Transform audio_engine; //audios objects
	public Transform audio_spinout;
	public Transform audio_hangtime;
	public Transform audio_brakes;
	public Transform bump;
	/// <summary>
	/// Passed to playHangtime for the three airborne tiers: more than 1.8, 3 and 4 seconds.
	/// </summary>
	public AudioClip hangTime; //hangtimes audio clip
	public AudioClip hangTimeA;
	public AudioClip hangTimeI;
	
	//private variables
	private bool canHT = true; //hangtime
	private bool canHTI = true; //hangtime infinity
	private bool canHTA = true; //hangtime awesome
	//1to21
	private int count_1to41;
	//game objects
	private GameObject superspinout;
	private GameObject trickmaster;
	private GameObject collectedError;
	private GUIText nextBubble;
	//Trick challenge
		private GUIText trick_superspin;
		private GUIText trick_hangtime;
		private GUIText trick_hangtimeA;
		private GUIText trick_hangtimeI;
		private GUITexture flash_superspin;
		private GUITexture flash_hangtime;
		private GUITexture flash_hangtimeA;
		private GUITexture flash_hangtimeI;
	//Mirror
	private GameObject rev_mirror;
	//Game_Status
	private GameObject gameStatus;
	
	//cameras
	public Camera camPOV;
	public Camera camLOCK;
	
	//wheels
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelM;
	
	//audio
	public Transform audioBonus;
	
	//control variables
	private float flyTime;
	private float flyTimeA;
	private float flyTimeI;
	private int z_ang;
	private int y_ang;
	private int x_ang;

	//repository
	public bool frontWheelSteering;
	public bool rearWheelSteering;
	public bool frontWheelDrive;
	public bool rearWheelDrive;
	/// <summary>
	/// steeringAngle is blended from max to min as speed rises toward highSpeed.
	/// </summary>
	public float minSteeringAngle;
	public float maxSteeringAngle;
	public float highSpeed;
	/// <summary>
	/// Divides acceleration in FixedUpdate; a larger value makes motorSpeed build up more slowly.
	/// </summary>
	public float motorMass = 1;
	public float motorDrag;
	public float maxAcceleration;
	public float maxMotorSpeed;
	public float minTorque;
	public float maxTorque;
	/// <summary>
	/// Applied to the rigidbody in Main.
	/// </summary>
	public Vector3 centerOfMass;
	private RaycastHit hit;
	/// <summary>
	/// offGround is recomputed every frame by trick_checker; col_onGround is written by the
	/// collision callbacks and is one of its inputs.
	/// </summary>
	private bool offGround = true;
	private bool col_onGround = true;
	/// <summary>
	/// Time.fixedTime deadlines; each action pushes its deadline one second ahead.
	/// </summary>
	private float nextJump;
	private float nextReset;
	private float nextMirror;
	/// <summary>
	/// Seconds of continuous fast airborne spin; once it passes 0.6 a super spin is scored.
	/// </summary>
	private float spinner;
	/// <summary>
	/// Cleared by showSuperSpin for its two-second run, so that one long spin scores only once.
	/// </summary>
	private bool cansuperspin;
	/// <summary>
	/// Counter values from the previous frame; trick_checker flashes an overlay when a GameManager
	/// counter rises above them.
	/// </summary>
	private int old_superspin;
	private int old_hangtime;
	private int old_hangtimeA;
	private int old_hangtimeI;
	/// <summary>
	/// Set in Main; FixedUpdate writes motorSpeed into all three.
	/// </summary>
	private WheelTrike scriptWheelFL;
	private WheelTrike scriptWheelFR;
	private WheelTrike scriptWheelM;
	/// <summary>
	/// Written by FixedUpdate every physics step; AddForceOnMotor also changes motorSpeed.
	/// </summary>
	public float steeringInput;
	public float motorInput;
	public float motorTorque;
	public float motorAccel;
	public float motorSpeed;
	public float steeringAngle;
	
	//methods
	public void Start () {
		
		// These lookups need objects with exactly these names in the scene, because superspinout
		// is used below without a check.
		superspinout = GameObject.Find("superspinout");
		trickmaster = GameObject.Find("trickmaster");
		collectedError = GameObject.Find("collectedError");
		rev_mirror = transform.FindChild("Mirror").gameObject;

		
		// nextBubble exists only in 1to21 mode; the trigger code that writes to it runs only for
		// bubble colliders.
		if(GameManager.gameMode == "1to21")
			nextBubble = GameObject.Find("nextBubble").GetComponent(typeof(GUIText)) as GUIText;
		
		
		if(GameManager.gameMode == "Trick")
		{
			//game trick, modo grave
			trick_superspin = GameObject.Find("trick_superspin").GetComponent(typeof(GUIText)) as GUIText;
			trick_hangtime = GameObject.Find("trick_hangtime").GetComponent(typeof(GUIText)) as GUIText;
			trick_hangtimeA = GameObject.Find("trick_hangtimeA").GetComponent(typeof(GUIText)) as GUIText;
			trick_hangtimeI = GameObject.Find("trick_hangtimeI").GetComponent(typeof(GUIText)) as GUIText;
			flash_superspin = GameObject.Find("flash_superspin").GetComponent(typeof(GUITexture)) as GUITexture;
			flash_hangtime = GameObject.Find("flash_hangtime").GetComponent(typeof(GUITexture)) as GUITexture;
			flash_hangtimeA = GameObject.Find("flash_hangtimeA").GetComponent(typeof(GUITexture)) as GUITexture;
			flash_hangtimeI = GameObject.Find("flash_hangtimeI").GetComponent(typeof(GUITexture)) as GUITexture;
			// The overlays stay hidden until flashTrickmaster fades one of them in.
			flash_superspin.enabled = false;
			flash_hangtime.enabled = false;
			flash_hangtimeA.enabled = false;
			flash_hangtimeI.enabled = false;
		}
		
		cansuperspin = true;
		
		// The Mirror child is active or inactive as a whole, following the player option.
		if(GameManager.opt_mirror)
			rev_mirror.SetActiveRecursively(true);
		else
			rev_mirror.SetActiveRecursively(false);
		
		camPOV.enabled = false;
		superspinout.guiTexture.enabled = false;

		// The counter is shown as two digits, so 1 becomes "01" and 12 stays "12".
		if(GameManager.gameMode == "1to21")
		{
			count_1to41 = 1;
			nextBubble.text = count_1to41.ToString().PadLeft(2, '0');
		}
		
		if(GameManager.gameMode == "Trick")
		{
			// A count of 3 shows as "03/20"; the hangTimeI count is not padded, so 2 shows as
			// "2/5".
			trick_superspin.text = GameManager.superSpin.ToString().PadLeft(2, '0') + "/20";
			trick_hangtime.text = GameManager.hangTime.ToString().PadLeft(2, '0') + "/30";
			trick_hangtimeA.text = GameManager.hangTimeA.ToString().PadLeft(2, '0') + "/10";
			trick_hangtimeI.text = GameManager.hangTimeI + "/5";
		}
			
		// Both coroutines loop forever with one step per frame, for as long as this component
		// runs.
		StartCoroutine(keyboard_checker());
		StartCoroutine(trick_checker());
	}
	
	/// <summary>
	/// Lowers the music to 0.22 while a clip plays, checks every frame until it ends, then restores
	/// it to 0.65. Several tiers can start in one flight, and the first of them to finish restores
	/// the volume even though another clip is still playing. A non-AudioClip argument fails at the
	/// cast.
	/// </summary>
	public IEnumerator playHangtime (object clip){
		if (GameManager.instance.can_sfx())
		{
			audio_hangtime.audio.clip = (AudioClip)clip;
			GameManager.instance.music_volume(0.22f);
			audio_hangtime.audio.Play();
			while (audio_hangtime.audio.isPlaying)
				yield return null;
			GameManager.instance.music_volume(0.65f);
		}
	}
	
	/// <summary>
	/// Reads discrete inputs once per frame. While paused, or before can_start, it only yields.
	/// </summary>
	public IEnumerator keyboard_checker(){
		while(true){
			
			if(!GameManager.pausing){
				if(GameManager.can_start){
	
					//controls
					if(offGround)
					{
						//virada livre
						if(Input.GetKey("left ctrl") || Input.GetKey("right ctrl")){
							if(Input.GetKeyDown("up"))
								rigidbody.AddRelativeTorque(Vector3.right * 250);
							if(Input.GetKeyDown("down"))
								rigidbody.AddRelativeTorque(Vector3.left * 250);
							if(Input.GetKeyDown("left"))
							{
								rigidbody.AddRelativeTorque(Vector3.forward * 100);
								rigidbody.AddRelativeTorque(Vector3.down * 200);
							}
							if(Input.GetKeyDown("right"))
							{
								rigidbody.AddRelativeTorque(Vector3.back * 100);
								rigidbody.AddRelativeTorque(Vector3.up * 200);
							}
						}
					}
					
					//jumping
					if(Input.GetButton("jump") && !GameManager.jumping){
						if(Input.GetButton("jump")){
							if(Time.fixedTime > nextJump){
								if(!offGround){
									if(!GameManager.superjumpEnabled)
										rigidbody.AddForce(Vector3.up * 3000);
									else
										rigidbody.AddForce(Vector3.up * 7000);
									
									// A jump at fixedTime 10.2 allows the next one only after
									// 11.2.
									nextJump = Time.fixedTime + 1.0f;
									GameManager.jumping = true;
								}
							}
						}
					}
					
					//reset
					if(Input.GetButtonDown("reset") && !GameManager.resetting){
						if(Input.GetButtonDown("reset")){
							if(Time.fixedTime > nextReset){
								if(!offGround){
									transform.position = transform.position + new Vector3(0, 0.65f, 0.5f);
									Vector3 angles = transform.eulerAngles;
									angles.z = 0;
									transform.eulerAngles = angles;
									nextReset = Time.fixedTime + 1.0f;
									GameManager.resetting = true;
								}
							}
						}
					}
						
					//mirror
					if(Input.GetButtonDown("mirror") && !GameManager.mirroring && GameManager.mirrorEnabled){
						if(Input.GetButtonDown("mirror")){
							if(Time.fixedTime > nextMirror){
								transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 180, 0);
								nextMirror = Time.fixedTime + 1.0f;
								GameManager.mirroring = true;
							}
						}
					}
					
					//teleport
					if(!GameManager.teleporting){
						if(Input.GetButtonDown("teleport") && GameManager.teleports > 0 && GameManager.teleportEnabled){
							GameManager.teleporting = true;
							GameManager.teleportingCam = false;
							GameManager.teleports--;
						}
					}else{
						
						//position atual
						Vector3 rootRotation;
						// Each env_choice has a fixed spawn point. Case 1 changes only the
						// position, while the others also set the root's yaw. Any other value
						// leaves the car where it is but still spawns the particle and sets the
						// camera flag.
						switch(GameManager.env_choice){
							
						case 1: //Mars_Hangar
							transform.root.position = new Vector3(-22.75653f, 33.09817f, 20.30738f);
							break;
						case 2: //Mushroom_Mesa
							transform.root.position = new Vector3(37.47677f, 13.43068f, 11.34951f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 261.0852f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 3: //Potion_Party
							transform.root.position = new Vector3(-0.9911242f, 13.64527f, -28.97608f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 45.42066f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 4: //Space_Stars
							transform.root.position = new Vector3(7.778069f, 8.30661f, 32.73332f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 185.6572f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 5: //Mars_Secret
							transform.root.position = new Vector3(-2.88f, 61, -1.564f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 261.0852f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 6: //Potion Secrt
							transform.root.position = new Vector3(-53.171f, 96.474f, 23.525f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 45.42066f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 7: //Sky
							transform.root.position = new Vector3(-51, 86.152f, 6.7f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 106f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 8: //Jungle
							transform.root.position = new Vector3(-218.228f, -25.18f, -165.91f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 0;
							transform.root.eulerAngles = rootRotation;
							break;
						case 9: //Swamp
							transform.root.position = new Vector3(-33.79f, 12.48f, 100.9f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 88;
							transform.root.eulerAngles = rootRotation;
							break;
						case 10: //Crystal
							transform.root.position = new Vector3(-6.14f, 71.95f, -7.344f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 76;
							transform.root.eulerAngles = rootRotation;
							break;
						}

						// The particle appears at the new position, and teleportingCam is raised
						// only after the move.
						Instantiate(teleport_particle, transform.position, Quaternion.identity);
						GameManager.teleportingCam = true; //change the camera
					}

				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Per-frame trick logic: the ground test, spin and hang-time scoring, and braking. The Trick
	/// HUD and the exhaust update even before can_start.
	/// </summary>
	public IEnumerator trick_checker(){
		while(true){
			
			if(!GameManager.pausing){
				
				if(GameManager.can_start){
				
					//off ground
					if(WheelTrike.wheeloff && WheelTrike.wheeloff && WheelTrike.wheeloff && !col_onGround)
						offGround = true;
					else{
						if(!GameManager.opt_bumpsound && offGround && GameManager.instance.can_sfx())
							bump.audio.Play();
						offGround = false;
					}
					
					//calculate spines
					if((rigidbody.angularVelocity.magnitude > 3.5f) && cansuperspin && offGround)
					{
						GameManager.rotScore = (int) (GameManager.rotScore + Mathf.Round(rigidbody.angularVelocity.magnitude/2));
						// showSuperSpin clears cansuperspin before its first yield, so on the next
						// frame this test fails and spinner drops to 0.
						spinner = spinner + Time.deltaTime;
						if(spinner > 0.6f && cansuperspin)
							StartCoroutine(showSuperSpin());
					}else
						spinner = 0;
					
					
					
					//calculate hangtime
					if(offGround){
						flyTime = flyTime + Time.deltaTime;
						if(flyTime > 4 && canHTI){
							GameManager.hangTimeI = GameManager.hangTimeI + 1;
							if(canHTI)
								StartCoroutine(playHangtime(hangTimeI));
							canHTI = false;
						}
						if(flyTime > 3 && canHTA){
							GameManager.hangTimeA = GameManager.hangTimeA + 1;
							if(canHTA)
								StartCoroutine(playHangtime(hangTimeA));
							canHTA = false;
						}
						if(flyTime > 1.8f && canHT){
							GameManager.hangTime = GameManager.hangTime + 1;
							if(canHT)
								StartCoroutine(playHangtime(hangTime));
							canHT = false;
						}
					}else{
						//braking
						if(Input.GetButton("brake"))
						{
							// Braking moves the velocity toward zero by a share of 5·dt each
							// frame, about 10% at dt 0.02. The remaining speed becomes the brake
							// volume, which AudioSource keeps within 0 to 1. The sound starts
							// above 1 and stops below it.
							if(!WheelTrike.wheeloff || !WheelTrike.wheeloff || !WheelTrike.wheeloff){ //wheelCheck 
								rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, new Vector3(0,0,0), Time.deltaTime * 5);
								float brakeDist = Vector3.Distance(rigidbody.velocity, new Vector3(0,0,0));
								audio_brakes.audio.volume = brakeDist;
								if(!audio_brakes.audio.isPlaying && brakeDist > 1 && GameManager.instance.can_sfx())
									audio_brakes.audio.Play();
								if(brakeDist < 1){
									audio_brakes.audio.Stop();
									audio_brakes.audio.volume = 0;
								}
							}
						}else{
							if(audio_brakes.audio.isPlaying)
								audio_brakes.audio.Stop();
						}
						
						// Clearing these on every grounded frame lets the next flight score each
						// tier again.
						flyTime = 0;
						canHT = true;
						canHTI = true;
						canHTA = true;
						
					}
				}
				
				
				//game tick, modo trick
				if(GameManager.gameMode == "Trick"){
					
					// The old_ values start at 0, so counters that are already non-zero when the
					// scene opens flash once on the first frame.
					if(old_superspin < GameManager.superSpin)
						StartCoroutine(flashTrickmaster(1));
					
					// Super spin does not call showTrickmaster here, because in Trick mode
					// showSuperSpin shows trickmaster itself.
					if(old_hangtime < GameManager.hangTime){
						StartCoroutine(showTrickmaster());
						StartCoroutine(flashTrickmaster(2));
					}
					
					if(old_hangtimeA < GameManager.hangTimeA){
						StartCoroutine(showTrickmaster());
						StartCoroutine(flashTrickmaster(3));
					}
					
					if(old_hangtimeI < GameManager.hangTimeI){
						StartCoroutine(showTrickmaster());
						StartCoroutine(flashTrickmaster(4));
					}
					
					// A label reads "Done" once its target is reached, for example 20 super spins.
					if(GameManager.superSpin < 20)
						trick_superspin.text = GameManager.superSpin.ToString().PadLeft(2, '0') + "/20";
					else
						trick_superspin.text = "Done";
					
					if(GameManager.hangTime < 30)
						trick_hangtime.text = GameManager.hangTime.ToString().PadLeft(2, '0') + "/30";
					else
						trick_hangtime.text = "Done";
					
					if(GameManager.hangTimeA < 10)
						trick_hangtimeA.text = GameManager.hangTimeA.ToString().PadLeft(2, '0') + "/10";
					else
						trick_hangtimeA.text = "Done";
					
					if(GameManager.hangTimeI < 5)
						trick_hangtimeI.text = GameManager.hangTimeI + "/5";
					else
						trick_hangtimeI.text = "Done";
					
					// Saved for the next frame's comparison, so each rise flashes once.
					old_superspin = GameManager.superSpin;
					old_hangtime = GameManager.hangTime;
					old_hangtimeA = GameManager.hangTimeA;
					old_hangtimeI = GameManager.hangTimeI;
					
					// The check compares label texts, so the scores scene loads on the first frame
					// on which all four labels say "Done".
					if(trick_hangtimeI.text == "Done" && trick_hangtimeA.text == "Done" && trick_hangtime.text == "Done" && trick_superspin.text == "Done")
						Application.LoadLevel("_Scores");
				
				}
				
				//exhaust
				if(motorSpeed > 0){
					// With a torque of 3 the particle sizes run from about 0.43 to 0.5, and for
					// car_choice 1 they are pushed back at z = -1.5. When the motor is not moving
					// forward, the sizes shrink to 0.001.
					exhaust_l.minSize = exhaust_r.minSize = motorTorque / 7;
					exhaust_l.maxSize = exhaust_r.maxSize = motorTorque / 6;
					if(GameManager.car_choice == 1){
						float exhaustZ = motorTorque / 2 * -1;
						Vector3 velR = exhaust_r.localVelocity;
						velR.z = exhaustZ;
						exhaust_r.localVelocity = velR;
						Vector3 velL = exhaust_l.localVelocity;
						velL.z = exhaustZ;
						exhaust_l.localVelocity = velL;
					}
				}else
					exhaust_l.minSize = exhaust_r.minSize = exhaust_l.maxSize = exhaust_r.maxSize = 0.001f;
				
			}
			
			yield return null;
		}
	}

	/// <summary>
	/// The physics step. Pausing puts the rigidbody to sleep. Before can_start the rigidbody also
	/// sleeps, but steering and motor values are still recomputed from the last input.
	/// </summary>
	public void FixedUpdate(){
		if(!GameManager.pausing){
			//input	
			if(GameManager.can_start){
				// Steering is smoothed with a Lerp factor of sensitivity·dt. With a sensitivity of
				// 5 and dt of 0.02 it moves 10% of the way toward the stick each step, and when
				// released it returns to 0 at the opt_gravity rate.
				motorInput = Input.GetAxis("Vertical");
				if(Input.GetButton("Horizontal") || Input.GetAxisRaw("Horizontal") != 0)
					steeringInput = Mathf.Lerp(steeringInput, Input.GetAxisRaw("Horizontal"), GameManager.opt_sensitivity * Time.deltaTime);
				else
					steeringInput = Mathf.Lerp(steeringInput, 0, GameManager.opt_gravity * Time.deltaTime);
				
				//audio
				audio_engine.audio.pitch = motorTorque - 0.8f;
				audio_engine.audio.volume = motorTorque / 4;
			}else{
				rigidbody.Sleep();
			}
			
			//steering
			if(frontWheelSteering)
				wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput*(steeringAngle/90), 0,1+-1*(Mathf.Abs(steeringInput*(steeringAngle/90)))));
			
			//calculate motor torq and accel
			motorTorque = Mathf.Lerp(maxTorque/30, minTorque/30, motorSpeed/maxMotorSpeed) * Mathf.Abs(motorInput);
			if(motorTorque < 1) motorTorque = 1;
			// Acceleration reaches 0 at maxMotorSpeed and stays 0 above it. A negative motorSpeed
			// clamps to full acceleration.
			motorAccel = Mathf.Lerp(maxAcceleration, 0, motorSpeed/maxMotorSpeed);
			steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, (rigidbody.velocity.magnitude/highSpeed));
			
			//calculate speed
			motorSpeed += motorInput * motorAccel / motorMass * Time.fixedDeltaTime;
			// All three wheels are given the same speed.
			scriptWheelFL.speed = scriptWheelFR.speed = scriptWheelM.speed = motorSpeed;
			
			//calculate deceleration
			motorSpeed += motorSpeed* -1 * motorDrag / motorTorque * Time.fixedDeltaTime;
			
		}else{
			rigidbody.Sleep();
		}
	}
	
	/// <summary>
	/// The force is scaled by the current torque, so a force of 4 at a torque of 2 adds 2 to
	/// motorSpeed.
	/// </summary>
	public void AddForceOnMotor(float force){
		motorSpeed += force / motorTorque;
	}
	
	/// <summary>
	/// While the error texture is showing, further calls do nothing, so the 100-point penalty and
	/// the count increase happen once per two-second display.
	/// </summary>
	public IEnumerator showCollectedError(){
		
		//visual effect
		if(collectedError && !collectedError.guiTexture.enabled)
		{
			collectedError.guiTexture.enabled = true;
			Instantiate(red_particles, transform.position, transform.rotation);
			GameManager.bubbleScore = GameManager.bubbleScore - 100;
			GameManager.bubbleCount = GameManager.bubbleCount + 1;
			yield return new WaitForSeconds(2);
			collectedError.guiTexture.enabled = false;
		}
	}
	
	/// <summary>
	/// Shows trickmaster for one second; a call made while it is already showing does nothing.
	/// </summary>
	public IEnumerator showTrickmaster(){
		
		//visual effect
		if(trickmaster && !trickmaster.guiTexture.enabled)
		{
			trickmaster.guiTexture.enabled = true;
			yield return new WaitForSeconds(1);
			trickmaster.guiTexture.enabled = false;
		}
	}

	/// <summary>
	/// A trick code of 1 to 4 picks the superspin, hangtime, hangtimeA or hangtimeI overlay. Equals
	/// compares boxed values, so only an int matches, and any other value does nothing. Each branch
	/// fades in at 4 per second to an alpha of 0.5 (about 0.13 s), holds for 0.3 s and fades out at
	/// 1 per second (about 0.5 s).
	/// </summary>
	public IEnumerator flashTrickmaster(object trick){

		if(Equals(trick, 1)){
			
			//visual effect
			Color flashColor = flash_superspin.color;
			flashColor.a = 0;
			flash_superspin.color = flashColor;
			flash_superspin.enabled = true;
			while(flash_superspin.color.a < 0.5f){
				flashColor = flash_superspin.color;
				flashColor.a = flash_superspin.color.a + (Time.deltaTime * 4);
				flash_superspin.color = flashColor;
				yield return null;
			}
			
			yield return new WaitForSeconds(0.3f);
			
			while(flash_superspin.color.a > 0.0f){
				flashColor = flash_superspin.color;
				flashColor.a = flash_superspin.color.a - Time.deltaTime;
				flash_superspin.color = flashColor;
				yield return null;
			}
			// The last fade step can leave alpha slightly below zero, so it is set back to exactly
			// 0 and the next flash starts clean.
			flash_superspin.enabled = false;
			flashColor = flash_superspin.color;
			flashColor.a = 0;
			flash_superspin.color = flashColor;
			
		}else if(Equals(trick, 2)){
		
			//visual effect
			Color flashColor = flash_hangtime.color;
			flashColor.a = 0;
			flash_hangtime.color = flashColor;
			flash_hangtime.enabled = true;
			while(flash_hangtime.color.a < 0.5f){
				flashColor = flash_hangtime.color;
				flashColor.a = flash_hangtime.color.a + (Time.deltaTime * 4);
				flash_hangtime.color = flashColor;
				yield return null;
			}
			
			yield return new WaitForSeconds(0.3f);
			
			while(flash_hangtime.color.a > 0.0f){
				flashColor = flash_hangtime.color;
				flashColor.a = flash_hangtime.color.a - Time.deltaTime;
				flash_hangtime.color = flashColor;
				yield return null;
			}
			flash_hangtime.enabled = false;
			flashColor = flash_hangtime.color;
			flashColor.a = 0;
			flash_hangtime.color = flashColor;
		
		}else if(Equals(trick, 3)){
			
			//visual effect
			Color flashColor = flash_hangtimeA.color;
			flashColor.a = 0;
			flash_hangtimeA.color = flashColor;
			flash_hangtimeA.enabled = true;
			while(flash_hangtimeA.color.a < 0.5f){
				flashColor = flash_hangtimeA.color;
				flashColor.a = flash_hangtimeA.color.a + (Time.deltaTime * 4);
				flash_hangtimeA.color = flashColor;
				yield return null;
			}
			
			yield return new WaitForSeconds(0.3f);
			
			while(flash_hangtimeA.color.a > 0.0f){
				flashColor = flash_hangtimeA.color;
				flashColor.a = flash_hangtimeA.color.a - Time.deltaTime;
				flash_hangtimeA.color = flashColor;
				yield return null;
			}
			flash_hangtimeA.enabled = false;
			flashColor = flash_hangtimeA.color;
			flashColor.a = 0;
			flash_hangtimeA.color = flashColor;
			
		}else if(Equals(trick, 4)){
		
			//visual effect
			Color flashColor = flash_hangtimeI.color;
			flashColor.a = 0;
			flash_hangtimeI.color = flashColor;
			flash_hangtimeI.enabled = true;
			while(flash_hangtimeI.color.a < 0.5f){
				flashColor = flash_hangtimeI.color;
				flashColor.a = flash_hangtimeI.color.a + (Time.deltaTime * 4);
				flash_hangtimeI.color = flashColor;
				yield return null;
			}
			
			yield return new WaitForSeconds(0.3f);
			
			while(flash_hangtimeI.color.a > 0.0f){
				flashColor = flash_hangtimeI.color;
				flashColor.a = flash_hangtimeI.color.a - Time.deltaTime;
				flash_hangtimeI.color = flashColor;
				yield return null;
			}
			flash_hangtimeI.enabled = false;
			flashColor = flash_hangtimeI.color;
			flashColor.a = 0;
			flash_hangtimeI.color = flashColor;
			
		}
		
	}
	
	/// <summary>
	/// Guarded by superspinout's texture, which in Trick mode is never turned on, so there
	/// cansuperspin alone stops repeats. The counter rises once, the pop-up shows for one second,
	/// and spin scoring is blocked for one more second.
	/// </summary>
	public IEnumerator showSuperSpin(){
		
		if(!superspinout.guiTexture.enabled){
			
			//visual effect
			if(GameManager.gameMode == "Trick")
				trickmaster.guiTexture.enabled = true;
			else
				superspinout.guiTexture.enabled = true;
			
			cansuperspin = false;
			GameManager.superSpin++;
			
			//audio
			if(!audio_spinout.audio.isPlaying)
				audio_spinout.audio.Play();
			
			yield return new WaitForSeconds(1);
			
			if(GameManager.gameMode == "Trick")
				trickmaster.guiTexture.enabled = false;
			else
				superspinout.guiTexture.enabled = false;
			
			yield return new WaitForSeconds(1);
			
			cansuperspin = true;
		}
	}
	
	/// <summary>
	/// Runs as a coroutine. A trigger with the same name as the last one is ignored until 0.5 s
	/// after any entry clears last_trig.
	/// </summary>
	public IEnumerator OnTriggerEnter(Collider collision){
		
		//security
		if(GameManager.last_trig != collision.collider.name){
			GameManager.last_trig = collision.collider.name;
			
			//1to21 bubbles
			if(collision.collider.name.IndexOf("sphere_bubble") > -1){
				
				// The bubble's root object must be named with the plain number, so with a count of
				// 3 it must be "3", not "03". Any other bubble costs 100 points.
				if(collision.collider.transform.root.gameObject.name != count_1to41.ToString()){
					StartCoroutine(showCollectedError());
				}else{
					count_1to41++;
					nextBubble.text = count_1to41.ToString().PadLeft(2, '0');
					Instantiate(teleport_particle, collision.collider.transform.position, transform.rotation);
					Destroy(collision.collider.transform.root.gameObject);
					GameManager.bubbleScore = GameManager.bubbleScore + 100;
					GameManager.bubbleCount = GameManager.bubbleCount + 1;
				}
			}
		
			//Lanterns
			if(collision.collider.name.IndexOf("Lant") > -1){
				Instantiate(yellow_particles, transform.position, transform.rotation);
				GameManager.bonScore = GameManager.bonScore + 5000;
				GameManager.bon5000 = GameManager.bon5000 + 1;
				Destroy(collision.collider.gameObject);
			}
			
			//bonus
			if(collision.collider.name.IndexOf("bonus") > -1){
				// Only the first matching kind in this order applies. The object is destroyed and
				// the sound plays even when no kind matches.
				if(collision.collider.name.IndexOf("100p") > -1){
					Instantiate(green_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 100;
					GameManager.bon100 = GameManager.bon100 + 1;
				}
				else if(collision.collider.name.IndexOf("500p") > -1){
					Instantiate(yellow_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 500;
					GameManager.bon500 = GameManager.bon500 + 1;
				}
				else if(collision.collider.name.IndexOf("5000p") > -1){
					Instantiate(pink_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 5000;
					GameManager.bon5000 = GameManager.bon5000 + 1;
				}
				else if(collision.collider.name.IndexOf("nitro") > -1){
					Instantiate(blue_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.nitroEnabled = true;
					GameManager.nitroTime = 50;
				}
				else if(collision.collider.name.IndexOf("teleport") > -1){
					Instantiate(teleport_particle, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.teleportEnabled = true;
					// Charges are set to 3, not added, and nitroTime is set to 50 the same way.
					GameManager.teleports = 3;
				}
				else if(collision.collider.name.IndexOf("mirror") > -1){
					Instantiate(red_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.mirrorEnabled = true;
				}
				else if(collision.collider.name.IndexOf("jump") > -1){
					Instantiate(yellow_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.superjumpEnabled = true;
				}
				
				//play sound
				if(GameManager.instance.can_sfx())
					audioBonus.audio.Play();
				Destroy(collision.collider.gameObject);
			}
				
		}

		//sistem for triggers
		yield return new WaitForSeconds(0.5f);
		// Clearing the name lets the same trigger score again after the delay.
		GameManager.last_trig = string.Empty;
	}
	
	/// <summary>
	/// Any contact marks the car as touching on every physics step the contact lasts.
	/// </summary>
	public void OnCollisionStay(Collision collision) {
		col_onGround = true;
	}
	
	/// <summary>
	/// Leaving any collider clears the flag even while another still touches, until the next
	/// OnCollisionStay sets it again.
	/// </summary>
	public void OnCollisionExit(Collision collision) {
		col_onGround = false;
	}
	
	/// <summary>
	/// Sets the center of mass and links the three wheel scripts back to this car; FixedUpdate
	/// needs those links. Front-wheel drive marks only FL and FR as driven, and rearWheelDrive is
	/// not read here.
	/// </summary>
	public void Main () {	
		rigidbody.centerOfMass = centerOfMass;
		scriptWheelFL = (WheelTrike)wheelFL.GetComponent(typeof(WheelTrike));
		scriptWheelFR = (WheelTrike)wheelFR.GetComponent(typeof(WheelTrike));
		scriptWheelM = (WheelTrike)wheelM.GetComponent(typeof(WheelTrike));
		scriptWheelFL.car = this;
		scriptWheelFR.car = this;
		scriptWheelM.car = this;
		if(frontWheelDrive)
			scriptWheelFL.driven = scriptWheelFR.driven = true;
	}
	
}
