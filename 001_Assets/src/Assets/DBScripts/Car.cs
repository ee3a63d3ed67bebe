/*
 * Drives a player vehicle in a Unity scene. FixedUpdate turns vertical and horizontal input into a
 * simulated motor speed and hands it to four Wheel scripts. Two endless coroutines, started in
 * Start, poll keyboard actions and airborne tricks every frame. Most shared state lives in static
 * GameManager fields: this class reads them for mode, pause and options, and writes them for
 * scores, trick counts and power-up flags. Trigger contacts collect numbered bubbles and bonus
 * pickups by matching substrings in collider names. Main must fill the wheel script fields before
 * FixedUpdate, which writes their speed.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
[Serializable()]
public class Car : MonoBehaviour {
	public GUISkin mySkin;
	public ParticleEmitter exhaust_l;
	public ParticleEmitter exhaust_r;
	public ParticleEmitter teleport_particle;
	public ParticleEmitter pink_particles;
	public ParticleEmitter green_particles;
	public ParticleEmitter yellow_particles;
	public ParticleEmitter blue_particles;
	public ParticleEmitter red_particles;
	public Transform audio_engine;
	public Transform audio_spinout;
	public Transform audio_hangtime;
	public Transform audio_brakes;
	public Transform bump;
	public AudioClip hangTime;
	public AudioClip hangTimeA;
	public AudioClip hangTimeI;
	/// <summary>
	/// The three hang-time flags let each tier be awarded once per airborne stretch. trick_checker
	/// sets them back to true on every grounded frame.
	/// </summary>
	bool canHT = true;
	bool canHTI = true;
	bool canHTA = true;
	/// <summary>
	/// Number of the next bubble the player must collect. OnTriggerEnter compares it with the root
	/// object name of a touched bubble.
	/// </summary>
	int count_1to41 = 0;
	GameObject superspinout;
	GameObject trickmaster;
	GameObject collectedError;
	GUIText nextBubble;
	GUIText trick_superspin;
	GUIText trick_hangtime;
	GUIText trick_hangtimeA;
	GUIText trick_hangtimeI;
	GUITexture flash_superspin;
	GUITexture flash_hangtime;
	GUITexture flash_hangtimeA;
	GUITexture flash_hangtimeI;
	GameObject rev_mirror;
	GameObject gameStatus;
	public Camera camPOV;
	public Camera camLOCK;
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;
	public Transform audioBonus;
	/// <summary>
	/// Seconds spent continuously airborne. It is reset to zero on any grounded frame.
	/// </summary>
	float flyTime = 0.000f;
	public bool frontWheelSteering = false;
	public bool rearWheelSteering = false;
	public bool frontWheelDrive = false;
	public bool rearWheelDrive = false;
	public float minSteeringAngle = 0.000f;
	public float maxSteeringAngle = 0.000f;
	public float highSpeed = 0.000f;
	/// <summary>
	/// Divides the acceleration in FixedUpdate, so it must not be zero.
	/// </summary>
	public float motorMass = 1.000f;
	public float motorDrag = 0.000f;
	public float maxAcceleration = 0.000f;
	public float maxMotorSpeed = 0.000f;
	public float minTorque = 0.000f;
	public float maxTorque = 0.000f;
	public Vector3 centerOfMass;
	RaycastHit hit;
	/// <summary>
	/// Derived each frame in trick_checker from Wheel.wheeloff and col_onGround. Jumping requires
	/// it to be false, and flipping requires it to be true.
	/// </summary>
	bool offGround = true;
	/// <summary>
	/// Set by the collision callbacks at the end of the file.
	/// </summary>
	bool col_onGround = true;
	/// <summary>
	/// These three hold Time.fixedTime values before which jump, reset and mirror are ignored. Each
	/// action pushes its own value one second ahead.
	/// </summary>
	float nextJump = 0.000f;
	float nextReset = 0.000f;
	float nextMirror = 0.000f;
	/// <summary>
	/// Seconds of continuous fast spinning while airborne. It goes back to zero as soon as the spin
	/// slows or the car lands.
	/// </summary>
	float spinner = 0.000f;
	/// <summary>
	/// Cleared by showSuperSpin for about two seconds after each award, so one long spin cannot
	/// score repeatedly.
	/// </summary>
	bool cansuperspin = false;
	/// <summary>
	/// Trick counters as they were on the previous frame. A rise since then triggers the flash
	/// effects.
	/// </summary>
	int old_superspin = 0;
	int old_hangtime = 0;
	int old_hangtimeA = 0;
	int old_hangtimeI = 0;
	/// <summary>
	/// Smoothed steering value, moved toward the raw axis by Mathf.Lerp in FixedUpdate.
	/// </summary>
	public float steeringInput = 0.000f;
	public float motorInput = 0.000f;
	public float motorTorque = 0.000f;
	public float motorAccel = 0.000f;
	public float motorSpeed = 0.000f;
	public float steeringAngle = 0.000f;
	/// <summary>
	/// Filled in by Main. FixedUpdate dereferences them.
	/// </summary>
	Wheel scriptWheelFL;
	Wheel scriptWheelFR;
	Wheel scriptWheelBL;
	Wheel scriptWheelBR;

	/// <summary>
	/// Looks up HUD objects by scene name. The bubble counter is fetched only in "1to21" mode and
	/// the trick labels only in "Trick" mode, so those fields stay null in other modes. At the end
	/// it launches the two polling coroutines, which run for the life of this component.
	/// </summary>
	public void Start() {
		superspinout = GameObject.Find("superspinout");
		trickmaster = GameObject.Find("trickmaster");
		collectedError = GameObject.Find("collectedError");
		rev_mirror = transform.FindChild("Mirror").gameObject;
		if (GameManager.gameMode == "1to21") {
			nextBubble = GameObject.Find("nextBubble").guiText;
		}
		if (GameManager.gameMode == "Trick") {
			trick_superspin = GameObject.Find("trick_superspin").guiText;
			trick_hangtime = GameObject.Find("trick_hangtime").guiText;
			trick_hangtimeA = GameObject.Find("trick_hangtimeA").guiText;
			trick_hangtimeI = GameObject.Find("trick_hangtimeI").guiText;
			flash_superspin = GameObject.Find("flash_superspin").guiTexture;
			flash_hangtime = GameObject.Find("flash_hangtime").guiTexture;
			flash_hangtimeA = GameObject.Find("flash_hangtimeA").guiTexture;
			flash_hangtimeI = GameObject.Find("flash_hangtimeI").guiTexture;
			// The flash overlays start hidden. flashTrickmaster enables them for its fade.
			flash_superspin.enabled = false;
			flash_hangtime.enabled = false;
			flash_hangtimeA.enabled = false;
			flash_hangtimeI.enabled = false;
		}
		cansuperspin = true;
		if (GameManager.opt_mirror) {
			rev_mirror.SetActiveRecursively(true);
		} else {
			rev_mirror.SetActiveRecursively(false);
		}
		camPOV.enabled = false;
		superspinout.guiTexture.enabled = false;
		if (GameManager.gameMode == "1to21") {
			count_1to41 = 1;
			// PadLeft gives two digits, so a count of 7 shows as "07".
			nextBubble.text = count_1to41.ToString().PadLeft(2, '0');
		}
		if (GameManager.gameMode == "Trick") {
			trick_superspin.text = GameManager.superSpin.ToString().PadLeft(2, '0') + "/20";
			trick_hangtime.text = GameManager.hangTime.ToString().PadLeft(2, '0') + "/30";
			trick_hangtimeA.text = GameManager.hangTimeA.ToString().PadLeft(2, '0') + "/10";
			trick_hangtimeI.text = GameManager.hangTimeI.ToString() + "/5";
		}
		StartCoroutine_Auto(keyboard_checker());
		StartCoroutine_Auto(trick_checker());
	}

	/// <summary>
	/// Draws a 256x128 "flip" hint box, centred horizontally at the bottom edge of the screen,
	/// while a shift key is held in the air.
	/// </summary>
	public void OnGUI() {
		GUI.skin = mySkin;
		if (((Input.GetKey("left shift") || Input.GetKey("right shift")) && offGround && GameManager.can_start)) {
			GUI.Box(new Rect(((Screen.width / 2) - (128)), (((Screen.height - 128))), 256, 128), string.Empty, "flip");
		}
	}

	/// <summary>
	/// Plays a hang-time clip and ducks the music to 0.22 until the clip finishes, then restores it
	/// to 0.65. When sound effects are off it does nothing.
	/// </summary>
	public System.Collections.IEnumerator playHangtime(object clip) {
		if (GameManager.instance.can_sfx()) {
			audio_hangtime.audio.clip = (AudioClip)clip;
			GameManager.instance.music_volume(0.22f);
			audio_hangtime.audio.Play();
			while (audio_hangtime.audio.isPlaying) {
				yield return null;
			}
			GameManager.instance.music_volume(0.65f);
		}
	}

	/// <summary>
	/// Runs once per frame for as long as the component lives, and is skipped while paused or
	/// before the start.
	/// </summary>
	public System.Collections.IEnumerator keyboard_checker() {
		while (true) {
			if (!(GameManager.pausing) && GameManager.can_start) {
				// Flips apply torque only in the air with shift held, using key-down so each press
				// gives one impulse. Up and down pitch the car, and left and right mix roll with
				// yaw.
				if (offGround) {
					if ((Input.GetKey("left shift") || Input.GetKey("right shift"))) {
						if (Input.GetKeyDown("up")) {
							rigidbody.AddRelativeTorque((Vector3.right * 250));
						}
						if (Input.GetKeyDown("down")) {
							rigidbody.AddRelativeTorque((Vector3.left * 250));
						}
						if (Input.GetKeyDown("left")) {
							rigidbody.AddRelativeTorque((Vector3.forward * 100));
							rigidbody.AddRelativeTorque((Vector3.down * 200));
						}
						if (Input.GetKeyDown("right")) {
							rigidbody.AddRelativeTorque((Vector3.back * 100));
							rigidbody.AddRelativeTorque((Vector3.up * 200));
						}
					}
				}
				// Jump works only on the ground and after the cooldown. The superjump power-up
				// raises the upward force from 3000 to 7000. GameManager.jumping is set here and
				// blocks further jumps until something else clears it.
				if (Input.GetButton("jump") && GameManager.jumping == false && Input.GetButton("jump") && Time.fixedTime > nextJump && offGround == false) {
					if (GameManager.superjumpEnabled == false) {
						rigidbody.AddForce((Vector3.up * 3000));
					} else {
						rigidbody.AddForce((Vector3.up * 7000));
					}
					nextJump = (Time.fixedTime + 1.000f);
					GameManager.jumping = true;
				}
				if (Input.GetButtonDown("reset") && GameManager.resetting == false && Input.GetButtonDown("reset") && Time.fixedTime > nextReset && offGround == false) {
					// Reset lifts the car 0.65 up and 0.5 along world Z, and zeroes roll so a car
					// on its side rights itself, keeping pitch and yaw.
					transform.position = (transform.position + new Vector3(0.000f, 0.650f, 0.500f));
					Vector3 angles = transform.eulerAngles;
					angles.z = 0;
					transform.eulerAngles = angles;
					nextReset = (Time.fixedTime + 1.000f);
					GameManager.resetting = true;
				}
				if (Input.GetButtonDown("mirror") && GameManager.mirroring == false && GameManager.mirrorEnabled && Input.GetButtonDown("mirror") && Time.fixedTime > nextMirror) {
					// Mirror turns the car 180 degrees in yaw and zeroes pitch and roll.
					transform.eulerAngles = new Vector3(0, (transform.eulerAngles.y + 180), 0.000f);
					nextMirror = (Time.fixedTime + 1.000f);
					GameManager.mirroring = true;
				}
				// Teleport happens in two stages. A key press consumes one charge and sets
				// teleporting. On each later frame while teleporting stays true, the root is
				// placed at the spawn for the current environment, and teleportingCam is raised.
				if (GameManager.teleporting == false) {
					if (Input.GetButtonDown("teleport") && GameManager.teleports > 0 && GameManager.teleportEnabled) {
						GameManager.teleporting = true;
						GameManager.teleportingCam = false;
						GameManager.teleports = GameManager.teleports - 1;
					}
				} else {
					Vector3 rootRotation;
					// Case 1 sets only the position and keeps the current rotation. Values outside
					// 1 to 10 leave the car where it is, but the particles below still spawn.
					switch (GameManager.env_choice) {
						case 1:
							transform.root.position = new Vector3(-22.75653f, 33.09817f, 20.30738f);
							break;
						case 2:
							transform.root.position = new Vector3(37.47677f, 13.43068f, 11.34951f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 261.0852f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 3:
							transform.root.position = new Vector3(-0.9911242f, 13.64527f, -28.97608f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 45.42066f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 4:
							transform.root.position = new Vector3(7.778069f, 8.30661f, 32.73332f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 185.6572f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 5:
							transform.root.position = new Vector3(-2.880f, 61.000f, -1.564f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 261.0852f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 6:
							transform.root.position = new Vector3(-53.171f, 96.474f, 23.525f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 45.42066f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 7:
							transform.root.position = new Vector3(-51.000f, 86.152f, 6.700f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 106.000f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 8:
							transform.root.position = new Vector3(-218.228f, -25.180f, -165.910f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 0.000f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 9:
							transform.root.position = new Vector3(-33.790f, 12.480f, 100.900f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 88.000f;
							transform.root.eulerAngles = rootRotation;
							break;
						case 10:
							transform.root.position = new Vector3(-6.140f, 71.950f, -7.344f);
							rootRotation = transform.root.eulerAngles;
							rootRotation.y = 76.000f;
							transform.root.eulerAngles = rootRotation;
							break;
					}
					// The particle effect appears after the move, so it spawns at the destination.
					Instantiate(teleport_particle, transform.position, Quaternion.identity);
					GameManager.teleportingCam = true;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Runs once per frame like keyboard_checker. It updates the ground state, spin and hang-time
	/// scoring, braking, the Trick HUD and the exhaust particles, in that order.
	/// </summary>
	public System.Collections.IEnumerator trick_checker() {
		while (true) {
			if (GameManager.pausing == false) {
				if (GameManager.can_start) {
					// The car counts as airborne only when Wheel.wheeloff is set and no collision
					// contact is active.
					if (Wheel.wheeloff && Wheel.wheeloff && Wheel.wheeloff && Wheel.wheeloff && !(col_onGround)) {
						offGround = true;
					} else {
						// Plays a landing bump on the first grounded frame after being airborne,
						// but only when opt_bumpsound is false.
						if (!(GameManager.opt_bumpsound) && offGround && GameManager.instance.can_sfx()) {
							bump.audio.Play();
						}
						offGround = false;
					}
					// Above 3.5 rad/s while airborne, rotScore grows by half the spin rate,
					// rounded, on every frame. At 5 rad/s that is Mathf.Round(2.5) = 2 points a
					// frame. After 0.6 s of such spinning, a super spin is awarded.
					if (rigidbody.angularVelocity.magnitude > 3.500f && cansuperspin && offGround) {
						GameManager.rotScore = ((int)((GameManager.rotScore + Mathf.Round(rigidbody.angularVelocity.magnitude / 2))));
						spinner = spinner + Time.deltaTime;
						if (spinner > 0.600f && cansuperspin) {
							StartCoroutine_Auto(showSuperSpin());
						}
					} else {
						spinner = 0;
					}
					// The hang-time tiers trigger at 1.8, 3 and 4 seconds of flight. Each tier
					// counts once per flight and starts its own sound coroutine.
					if (offGround) {
						flyTime = flyTime + Time.deltaTime;
						if (flyTime > 4 && canHTI) {
							GameManager.hangTimeI = GameManager.hangTimeI + 1;
							if (canHTI) {
								StartCoroutine_Auto(playHangtime(hangTimeI));
							}
							canHTI = false;
						}
						if (flyTime > 3 && canHTA) {
							GameManager.hangTimeA = GameManager.hangTimeA + 1;
							if (canHTA) {
								StartCoroutine_Auto(playHangtime(hangTimeA));
							}
							canHTA = false;
						}
						if (flyTime > 1.800f && canHT) {
							GameManager.hangTime = GameManager.hangTime + 1;
							if (canHT) {
								StartCoroutine_Auto(playHangtime(hangTime));
							}
							canHT = false;
						}
					} else {
						// Braking works only on the ground. Each frame it eases velocity toward
						// zero by a factor of 5 times deltaTime, about 8 percent a frame at 60
						// fps. The squeal volume follows the remaining speed, and the sound stops
						// once speed drops below 1.
						if (Input.GetButton("brake")) {
							if (!(Wheel.wheeloff) || !(Wheel.wheeloff) || !(Wheel.wheeloff) || !(Wheel.wheeloff)) {
								rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, new Vector3(0.000f, 0.000f, 0.000f), Time.deltaTime * 5);
								float brakeVolume = Vector3.Distance(rigidbody.velocity, new Vector3(0.000f, 0.000f, 0.000f));
								audio_brakes.audio.volume = brakeVolume;
								if (!(audio_brakes.audio.isPlaying) && brakeVolume > 1 && GameManager.instance.can_sfx()) {
									audio_brakes.audio.Play();
								}
								if (brakeVolume < 1) {
									audio_brakes.audio.Stop();
									audio_brakes.audio.volume = 0.000f;
								}
							}
						} else {
							if (audio_brakes.audio.isPlaying) {
								audio_brakes.audio.Stop();
							}
						}
						// Landing re-arms all three hang-time tiers for the next flight.
						flyTime = 0;
						canHT = true;
						canHTI = true;
						canHTA = true;
					}
				}
				// Any counter that rose since the previous frame flashes its HUD row. The three
				// hang-time tiers also show the trickmaster banner.
				if (GameManager.gameMode == "Trick") {
					if (old_superspin < GameManager.superSpin) {
						StartCoroutine_Auto(flashTrickmaster(1));
					}
					if (old_hangtime < GameManager.hangTime) {
						StartCoroutine_Auto(showTrickmaster());
						StartCoroutine_Auto(flashTrickmaster(2));
					}
					if (old_hangtimeA < GameManager.hangTimeA) {
						StartCoroutine_Auto(showTrickmaster());
						StartCoroutine_Auto(flashTrickmaster(3));
					}
					if (old_hangtimeI < GameManager.hangTimeI) {
						StartCoroutine_Auto(showTrickmaster());
						StartCoroutine_Auto(flashTrickmaster(4));
					}
					// Each row switches to "Done" at its goal: 20 super spins, 30 hang times, 10
					// hang time A and 5 hang time I.
					if (GameManager.superSpin < 20) {
						trick_superspin.text = GameManager.superSpin.ToString().PadLeft(2, '0') + "/20";
					} else {
						trick_superspin.text = "Done";
					}
					if (GameManager.hangTime < 30) {
						trick_hangtime.text = GameManager.hangTime.ToString().PadLeft(2, '0') + "/30";
					} else {
						trick_hangtime.text = "Done";
					}
					if (GameManager.hangTimeA < 10) {
						trick_hangtimeA.text = GameManager.hangTimeA.ToString().PadLeft(2, '0') + "/10";
					} else {
						trick_hangtimeA.text = "Done";
					}
					if (GameManager.hangTimeI < 5) {
						trick_hangtimeI.text = GameManager.hangTimeI.ToString() + "/5";
					} else {
						trick_hangtimeI.text = "Done";
					}
					// The counters are saved only after the comparisons above, so each increase is
					// detected exactly once.
					old_superspin = GameManager.superSpin;
					old_hangtime = GameManager.hangTime;
					old_hangtimeA = GameManager.hangTimeA;
					old_hangtimeI = GameManager.hangTimeI;
					// The scene changes to "_Scores" only when all four labels read "Done".
					if (trick_hangtimeI.text == "Done" && trick_hangtimeA.text == "Done" && trick_hangtime.text == "Done" && trick_superspin.text == "Done") {
						Application.LoadLevel("_Scores");
					}
				}
				if (motorSpeed > 0) {
					// Exhaust size grows with torque: a torque of 7 gives a minimum size of 1. For
					// car_choice 1, particles are also pushed backward at half the torque.
					exhaust_l.minSize = exhaust_r.minSize = motorTorque / 7;
					exhaust_l.maxSize = exhaust_r.maxSize = motorTorque / 6;
					if (GameManager.car_choice == 1) {
						float exhaustSpeed = motorTorque / 2 * -1;
						Vector3 exhaustVelocity = exhaust_r.localVelocity;
						exhaustVelocity.z = exhaustSpeed;
						exhaust_r.localVelocity = exhaustVelocity;
						exhaustVelocity = exhaust_l.localVelocity;
						exhaustVelocity.z = exhaustSpeed;
						exhaust_l.localVelocity = exhaustVelocity;
					}
				} else {
					// With no forward motor speed, the exhaust shrinks to an almost invisible size
					// instead of turning off.
					exhaust_l.minSize = exhaust_r.minSize = exhaust_l.maxSize = exhaust_r.maxSize = 0.001f;
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Motor model: torque falls from maxTorque/30 to minTorque/30 as motorSpeed approaches
	/// maxMotorSpeed. Acceleration is applied, then the speed is copied to all four wheels, and
	/// then drag is applied, so the wheels get the speed from before drag.
	/// </summary>
	public void FixedUpdate() {
		if (GameManager.pausing == false) {
			if (GameManager.can_start) {
				motorInput = Input.GetAxis("Vertical");
				if (Input.GetButton("Horizontal") || Input.GetAxisRaw("Horizontal") != 0) {
					steeringInput = Mathf.Lerp(steeringInput, Input.GetAxisRaw("Horizontal"), GameManager.opt_sensitivity * Time.deltaTime);
				} else {
					steeringInput = Mathf.Lerp(steeringInput, 0, GameManager.opt_gravity * Time.deltaTime);
				}
				audio_engine.audio.pitch = Mathf.Clamp((Mathf.Abs(motorInput) + 1), 0.100f, 1.650f);
				audio_engine.audio.volume = Mathf.Clamp(((Mathf.Abs(motorInput) * 0.500f) + 0.100f), 0.000f, 1.000f);
			} else {
				// Before the start, the rigidbody is put to sleep on every physics step, but the
				// motor and wheel updates below still run.
				rigidbody.Sleep();
			}
			if (frontWheelSteering) {
				// The wheel faces along (x, 0, 1 - |x|) with x = steeringInput * steeringAngle /
				// 90. Full input at 45 degrees gives (0.5, 0, 0.5), a 45-degree yaw.
				wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3((steeringInput * (steeringAngle / 90)), 0, (1 + (-1 * Mathf.Abs((steeringInput * (steeringAngle / 90)))))));
			}
			motorTorque = Mathf.Lerp((maxTorque / 30), (minTorque / 30), (motorSpeed / maxMotorSpeed)) * Mathf.Abs(motorInput);
			// Torque is at least 1, so the divisions by motorTorque in the drag step and in
			// AddForceOnMotor never divide by zero, even with no throttle.
			if (motorTorque < 1) {
				motorTorque = 1;
			}
			motorAccel = Mathf.Lerp(maxAcceleration, 0.000f, (motorSpeed / maxMotorSpeed));
			// Allowed steering shrinks linearly from maxSteeringAngle at rest toward
			// minSteeringAngle as speed nears highSpeed.
			steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, (rigidbody.velocity.magnitude / highSpeed));
			motorSpeed = (motorSpeed + ((((motorInput * motorAccel) / motorMass) * Time.fixedDeltaTime)));
			scriptWheelFL.speed = scriptWheelFR.speed = scriptWheelBL.speed = scriptWheelBR.speed = motorSpeed;
			// Drag removes motorSpeed * motorDrag / motorTorque per second, so the speed decays
			// more slowly at high torque.
			motorSpeed = (motorSpeed + (((motorSpeed * ((-1 * motorDrag) / motorTorque)) * Time.fixedDeltaTime)));
		} else {
			rigidbody.Sleep();
		}
	}

	/// <summary>
	/// Lets other code nudge the motor. Because the force is divided by the current torque, the
	/// same force has more effect at low torque.
	/// </summary>
	public void AddForceOnMotor(float force) {
		motorSpeed += (force / motorTorque);
	}

	/// <summary>
	/// Shown for a bubble taken out of order: it costs 100 points and still counts toward
	/// bubbleCount. While the 2-second message is visible, further wrong bubbles are not penalised.
	/// </summary>
	public System.Collections.IEnumerator showCollectedError() {
		if (collectedError && collectedError.guiTexture.enabled == false) {
			collectedError.guiTexture.enabled = true;
			Instantiate(red_particles, transform.position, transform.rotation);
			GameManager.bubbleScore = GameManager.bubbleScore - 100;
			GameManager.bubbleCount = GameManager.bubbleCount + 1;
			yield return new WaitForSeconds(2);
			collectedError.guiTexture.enabled = false;
		}
	}

	/// <summary>
	/// Shows the trickmaster banner for one second. If the banner is already showing, the call does
	/// nothing.
	/// </summary>
	public System.Collections.IEnumerator showTrickmaster() {
		if (trickmaster && trickmaster.guiTexture.enabled == false) {
			trickmaster.guiTexture.enabled = true;
			yield return new WaitForSeconds(1);
			trickmaster.guiTexture.enabled = false;
		}
	}

	public System.Collections.IEnumerator flashTrickmaster(object trick) {
		GUITexture flash = null;
		if (RuntimeServices.EqualityOperator(trick, 1)) {
			flash = flash_superspin;
		} else if (RuntimeServices.EqualityOperator(trick, 2)) {
			flash = flash_hangtime;
		} else if (RuntimeServices.EqualityOperator(trick, 3)) {
			flash = flash_hangtimeA;
		} else if (RuntimeServices.EqualityOperator(trick, 4)) {
			flash = flash_hangtimeI;
		}
		if (flash != null) {
			Color flashColor = flash.color;
			flashColor.a = 0.000f;
			flash.color = flashColor;
			flash.enabled = true;
			while (flash.color.a < 0.500f) {
				flashColor = flash.color;
				flashColor.a = flash.color.a + Time.deltaTime * 4;
				flash.color = flashColor;
				yield return null;
			}
			yield return new WaitForSeconds(0.300f);
			while (flash.color.a > 0.000f) {
				flashColor = flash.color;
				flashColor.a = flash.color.a - Time.deltaTime;
				flash.color = flashColor;
				yield return null;
			}
			flash.enabled = false;
			flashColor = flash.color;
			flashColor.a = 0.000f;
			flash.color = flashColor;
		}
	}

	/// <summary>
	/// Coroutines run up to their first yield at once, so cansuperspin is already false before
	/// trick_checker's next frame. The award is counted and shown for 1 s, and re-enabled after 1
	/// more second. In Trick mode the trickmaster banner is used in place of the super spin banner.
	/// </summary>
	public System.Collections.IEnumerator showSuperSpin() {
		if (!(superspinout.guiTexture.enabled)) {
			if (GameManager.gameMode == "Trick") {
				trickmaster.guiTexture.enabled = true;
			} else {
				superspinout.guiTexture.enabled = true;
			}
			cansuperspin = false;
			GameManager.superSpin = GameManager.superSpin + 1;
			if (!(audio_spinout.audio.isPlaying)) {
				audio_spinout.audio.Play();
			}
			yield return new WaitForSeconds(1);
			if (GameManager.gameMode == "Trick") {
				trickmaster.guiTexture.enabled = false;
			} else {
				superspinout.guiTexture.enabled = false;
			}
			yield return new WaitForSeconds(1);
			cansuperspin = true;
		}
	}

	/// <summary>
	/// Ignores a trigger whose name matches the last one handled. That name is cleared 0.5 s later,
	/// so the same object can fire again only after that delay.
	/// </summary>
	public System.Collections.IEnumerator OnTriggerEnter(Collider collision) {
		if (GameManager.last_trig != collision.collider.name) {
			GameManager.last_trig = collision.collider.name;
			if (collision.collider.name.IndexOf("sphere_bubble") > -1) {
				// Bubbles must be taken in order. A bubble whose root object name matches the
				// count, such as "3", is consumed, and any other bubble triggers the error
				// penalty.
				if (collision.collider.transform.root.gameObject.name != count_1to41.ToString()) {
					StartCoroutine_Auto(showCollectedError());
				} else {
					count_1to41 = count_1to41 + 1;
					nextBubble.text = count_1to41.ToString().PadLeft(2, '0');
					Instantiate(teleport_particle, collision.collider.transform.position, transform.rotation);
					Destroy(collision.collider.transform.root.gameObject);
					GameManager.bubbleScore = GameManager.bubbleScore + 100;
					GameManager.bubbleCount = GameManager.bubbleCount + 1;
				}
			}
			// A name containing "Lant" is worth 5000. Because this test is separate from the
			// "bonus" test below, a name containing both would score twice.
			if (collision.collider.name.IndexOf("Lant") > -1) {
				Instantiate(yellow_particles, transform.position, transform.rotation);
				GameManager.bonScore = GameManager.bonScore + 5000;
				GameManager.bon5000 = GameManager.bon5000 + 1;
				Destroy(collision.collider.gameObject);
			}
			if (collision.collider.name.IndexOf("bonus") > -1) {
				// The else-if chain picks only the first matching tag. Power-ups grant 2500 points
				// plus their effect; teleport sets the charges to 3 rather than adding to them.
				if (collision.collider.name.IndexOf("100p") > -1) {
					Instantiate(green_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 100;
					GameManager.bon100 = GameManager.bon100 + 1;
				} else if (collision.collider.name.IndexOf("500p") > -1) {
					Instantiate(yellow_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 500;
					GameManager.bon500 = GameManager.bon500 + 1;
				} else if (collision.collider.name.IndexOf("5000p") > -1) {
					Instantiate(pink_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 5000;
					GameManager.bon5000 = GameManager.bon5000 + 1;
				} else if (collision.collider.name.IndexOf("nitro") > -1) {
					Instantiate(blue_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.nitroEnabled = true;
					GameManager.nitroTime = 50;
				} else if (collision.collider.name.IndexOf("teleport") > -1) {
					Instantiate(teleport_particle, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.teleportEnabled = true;
					GameManager.teleports = 3;
				} else if (collision.collider.name.IndexOf("mirror") > -1) {
					Instantiate(red_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.mirrorEnabled = true;
				} else if (collision.collider.name.IndexOf("jump") > -1) {
					Instantiate(yellow_particles, transform.position, transform.rotation);
					GameManager.bonScore = GameManager.bonScore + 2500;
					GameManager.superjumpEnabled = true;
				}
				if (GameManager.instance.can_sfx()) {
					audioBonus.audio.Play();
				}
				Destroy(collision.collider.gameObject);
			}
		}
		yield return new WaitForSeconds(0.500f);
		GameManager.last_trig = string.Empty;
	}

	/// <summary>
	/// While any contact persists, the car counts as touching ground. An exit from any contact
	/// clears the flag until the next stay callback sets it again.
	/// </summary>
	public void OnCollisionStay(Collision collision) {
		col_onGround = true;
	}

	public void OnCollisionExit(Collision collision) {
		col_onGround = false;
	}

	/// <summary>
	/// Points each wheel script back at this car and marks the driven axles. FixedUpdate depends on
	/// the wheel fields set here.
	/// </summary>
	public void Main() {
		rigidbody.centerOfMass = centerOfMass;
		scriptWheelFL = (Wheel)wheelFL.GetComponent(typeof(Wheel));
		scriptWheelFR = (Wheel)wheelFR.GetComponent(typeof(Wheel));
		scriptWheelBL = (Wheel)wheelBL.GetComponent(typeof(Wheel));
		scriptWheelBR = (Wheel)wheelBR.GetComponent(typeof(Wheel));
		scriptWheelFL.car = this;
		scriptWheelFR.car = this;
		scriptWheelBL.car = this;
		scriptWheelBR.car = this;
		if (frontWheelDrive) {
			scriptWheelFL.driven = scriptWheelFR.driven = true;
		}
		if (rearWheelDrive) {
			scriptWheelBL.driven = scriptWheelBR.driven = true;
		}
	}
}
