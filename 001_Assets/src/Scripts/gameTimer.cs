/// <summary>
/// Runs one race round. Start swaps tagged waypoint markers for bonus pickups in some game modes,
/// spawns the player car at a random "spawn"-tagged point and puts the main camera above it. It
/// also sets image effects, the visible camera and the speedometer from GameManager options. Start
/// then launches keyboardController as a per-frame loop and waits on countdown_go, which sets
/// GameManager.can_start when the countdown ends. Update and keyboardController gate their clock,
/// speedometer, camera and pause handling on can_start. The camera and mirror handles found on the
/// spawned car are kept in static fields.
/// </summary>
[System.Serializable()]
public class gameTimer : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUIText timer;
	public UnityEngine.GameObject speedo;
	public UnityEngine.GUIText countdown;
	public UnityEngine.Camera camMain;
	public UnityEngine.Camera camTop;
	/// <summary>
	/// Static, and filled from the spawned car in Start; keyboardController switches among these
	/// two and the two instance cameras.
	/// </summary>
	public static UnityEngine.Camera camPOV;
	public static UnityEngine.Camera camLOCK;
	public static UnityEngine.GameObject rev_mirror;
	public UnityEngine.AudioClip a321;
	public UnityEngine.AudioClip a10sec;
	public UnityEngine.GameObject bonus_100p;
	public UnityEngine.GameObject bonus_500p;
	public UnityEngine.GameObject bonus_5000p;
	private int b_mirror = 99;
	private int b_superjump = 99;
	private int b_teleport = 99;
	private int b_nitro = 99;
	private SmoothFollow follow;
	private UnityEngine.GameObject car;
	public UnityEngine.GameObject car1;
	public UnityEngine.Transform pause_gui;
	
	/// <summary>
	/// Awake runs before Start, so the ready text shows and the pause overlay is hidden from the
	/// first frame.
	/// </summary>
	public virtual void Awake()
	{
		timer.text = "Get Ready!";
		pause_gui.guiTexture.enabled = false;
	}
	
	public virtual System.Collections.IEnumerator Start()
	{
		UnityEngine.GameObject[] spawn;
		UnityEngine.GameObject[] start_grid;
		int len;
		int spawnpoint;
		UnityEngine.Vector3 pos;
		
		// Time.timeScale is global and the Pause key can leave it at 0, so each new round begins
		// at normal speed.
		UnityEngine.Time.timeScale = 1f;
		GameManager.countdowntogo = 3;
		// Pickups appear only in "crazy" or "timed" mode with the bonus option on; each marker is
		// replaced in place by a prefab copy with its position and rotation, renamed to drop the
		// "(Clone)" suffix Unity adds.
		if (GameManager.gameMode == "crazy" || GameManager.gameMode == "timed")
		{
			if (GameManager.opt_gamebonus)
			{
				spawn = UnityEngine.GameObject.FindGameObjectsWithTag("wp100p");
				foreach( UnityEngine.GameObject wp in spawn)
				{
					UnityEngine.Object.Instantiate(this.bonus_100p, wp.transform.position, wp.transform.rotation).name = "bonus_100p";
					UnityEngine.Object.Destroy(wp);
				}
				spawn = UnityEngine.GameObject.FindGameObjectsWithTag("wp500p");
				foreach( UnityEngine.GameObject wp in spawn)
				{
					UnityEngine.Object.Instantiate(this.bonus_500p, wp.transform.position, wp.transform.rotation).name = "bonus_500p";
					UnityEngine.Object.Destroy(wp);
				}
				spawn = UnityEngine.GameObject.FindGameObjectsWithTag("wp5000p");
				foreach( UnityEngine.GameObject wp in spawn)
				{
					UnityEngine.Object.Instantiate(this.bonus_5000p, wp.transform.position, wp.transform.rotation).name = "bonus_5000p";
					UnityEngine.Object.Destroy(wp);
				}
			}
		}
		len = 99;
		start_grid = UnityEngine.GameObject.FindGameObjectsWithTag("spawn");
		len = start_grid.Length;
		// Integer Random.Range excludes its upper bound, so with three spawn points this picks 0,
		// 1 or 2.
		spawnpoint = UnityEngine.Random.Range(0, len);
		while(spawnpoint == len)
		{
			spawnpoint = UnityEngine.Random.Range(0, len);
		}
		this.car = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(this.car1, start_grid[spawnpoint].transform.position, start_grid[spawnpoint].transform.rotation);
		this.car.name = "Car";
		// The follow camera tracks the newly spawned car through this static target.
		SmoothFollow.target = this.car.transform;
		// Vector3 is a struct, so each axis is copied, changed and written back; a car at (5, 1,
		// -40) puts the camera at (5, 21, -40), with its rotation untouched.
		pos = this.camMain.transform.position;
		pos.x = this.car.transform.position.x;
		this.camMain.transform.position = pos;
		pos = this.camMain.transform.position;
		pos.z = this.car.transform.position.z;
		this.camMain.transform.position = pos;
		pos = this.camMain.transform.position;
		pos.y = (this.car.transform.position.y + 20);
		this.camMain.transform.position = pos;
		this.car.rigidbody.velocity = UnityEngine.Vector3.zero;
		// These paths are looked up under the spawned car, so the car1 prefab must hold these
		// children.
		gameTimer.camPOV = this.car.transform.Find("Graphics/camera_POV").camera;
		gameTimer.camLOCK = this.car.transform.Find("Graphics/camera_LOCK").camera;
		gameTimer.rev_mirror = this.car.transform.Find("Mirror").gameObject;
		// Without image effect support, both effects are forced off on all four cameras. Otherwise
		// motion blur needs its option on and low-spec off. Glow is on with the bloom option, or
		// with the night-time optimum option while night time is nonzero. Properties are set by
		// name at runtime, so every camera needs MotionBlur and GlowEffect components.
		if (UnityEngine.SystemInfo.supportsImageEffects)
		{
			if (GameManager.opt_motionblur && !GameManager.opt_lowspec && UnityEngine.SystemInfo.supportsImageEffects)
			{
				Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camMain.GetComponent(typeof(MotionBlur)), "enabled", true);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camTop.GetComponent(typeof(MotionBlur)), "enabled", true);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camPOV.GetComponent(typeof(MotionBlur)), "enabled", true);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camLOCK.GetComponent(typeof(MotionBlur)), "enabled", true);
			}
			else
			{
				Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camMain.GetComponent(typeof(MotionBlur)), "enabled", false);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camTop.GetComponent(typeof(MotionBlur)), "enabled", false);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camPOV.GetComponent(typeof(MotionBlur)), "enabled", false);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camLOCK.GetComponent(typeof(MotionBlur)), "enabled", false);
			}
			if ((GameManager.opt_bloom || (GameManager.opt_nighttimeoptimum && GameManager.opt_nighttime != 0)))
			{
				Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camMain.GetComponent(typeof(GlowEffect)), "enabled", true);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camTop.GetComponent(typeof(GlowEffect)), "enabled", true);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camPOV.GetComponent(typeof(GlowEffect)), "enabled", true);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camLOCK.GetComponent(typeof(GlowEffect)), "enabled", true);
			}
			else
			{
				Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camMain.GetComponent(typeof(GlowEffect)), "enabled", false);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camTop.GetComponent(typeof(GlowEffect)), "enabled", false);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camPOV.GetComponent(typeof(GlowEffect)), "enabled", false);
				Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camLOCK.GetComponent(typeof(GlowEffect)), "enabled", false);
			}
		}
		else
		{
			Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camMain.GetComponent(typeof(GlowEffect)), "enabled", false);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camTop.GetComponent(typeof(GlowEffect)), "enabled", false);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camPOV.GetComponent(typeof(GlowEffect)), "enabled", false);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camLOCK.GetComponent(typeof(GlowEffect)), "enabled", false);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camMain.GetComponent(typeof(MotionBlur)), "enabled", false);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(this.camTop.GetComponent(typeof(MotionBlur)), "enabled", false);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camPOV.GetComponent(typeof(MotionBlur)), "enabled", false);
			Boo.Lang.Runtime.RuntimeServices.SetProperty(gameTimer.camLOCK.GetComponent(typeof(MotionBlur)), "enabled", false);
		}
		// Only the main camera is left enabled at the start; the checks skip any camera that is
		// missing.
		if (gameTimer.camPOV) { gameTimer.camPOV.enabled = false; }
		if (gameTimer.camLOCK) { gameTimer.camLOCK.enabled = false; }
		if (this.camTop) { this.camTop.enabled = false; }
		if (GameManager.opt_speedo)
		{
			speedo.SetActiveRecursively(true);
		} else {
			speedo.SetActiveRecursively(false);
		}
		// Cleared before the coroutines start, so input handling and the clock wait for the
		// countdown.
		GameManager.can_start = false;
		StartCoroutine(keyboardController());
		// Start itself waits for the countdown to finish, while keyboardController runs on
		// alongside it.
		yield return StartCoroutine(countdown_go());
	}
	
	/// <summary>
	/// After t seconds, loads the level passed through unchanged; t goes through Convert.ToSingle,
	/// so any numeric value works.
	/// </summary>
	public virtual System.Collections.IEnumerator Waiting(object t, object level)
	{
		yield return new UnityEngine.WaitForSeconds(System.Convert.ToSingle(t));
		UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityEngine.Application), "LoadLevel", new object[] { level }, typeof(UnityEngine.MonoBehaviour));
	}
	
	public virtual void Update()
	{
		if (car)
		{
			// A car that drops below y = -50 is moved to a random spawn point; only its position
			// changes, so velocity and rotation carry over.
			if (car.transform.position.y < -50)
			{
				int spawnpoint;
				UnityEngine.GameObject[] spawn;
				int len;
				len = 99;
				spawn = UnityEngine.GameObject.FindGameObjectsWithTag("spawn");
				len = spawn.Length;
				spawnpoint = UnityEngine.Random.Range(0, len);
				while(spawnpoint == len)
				{
					spawnpoint = UnityEngine.Random.Range(0, len);
				}
				car.transform.position = spawn[spawnpoint].transform.position;
			}
		}
		// Escape works at any time, even during the countdown or while paused, and restores the
		// saved music volume before the title scene loads.
		if (UnityEngine.Input.GetKeyDown("escape"))
		{
			GameManager.instance.music_volume(GameManager.opt_volume);
			UnityEngine.Application.LoadLevel("_Title");
		}
		if (GameManager.can_start)
		{
			if (GameManager.opt_speedo)
			{
				// Speed in units per second times 3600/1000; taking units as metres, 25 gives 90
				// per hour in kilometres.
				GameManager.speedoRPM = (car.rigidbody.velocity.magnitude * 3600 / 1000);
			}
			// The clock adds scaled deltaTime, which is 0 while paused, so the time freezes during
			// a pause; 12.37 shows as "12.4 secs".
			GameManager.gameTimer = GameManager.gameTimer + UnityEngine.Time.deltaTime;
			timer.text = ("" + GameManager.gameTimer.ToString("0.0")) + " secs";
		}
	}
	
	/// <summary>
	/// A coroutine that yields null resumes every frame even when timeScale is 0, which is what
	/// lets the Pause key unpause.
	/// </summary>
	public virtual System.Collections.IEnumerator keyboardController()
	{
		while (true)
		{
			if (GameManager.can_start)
			{
				if (UnityEngine.Input.GetButtonDown("Speedo"))
				{
					if (GameManager.opt_speedo)
					{
						speedo.SetActiveRecursively(false);
						GameManager.opt_speedo = false;
					}
					else
					{
						speedo.SetActiveRecursively(true);
						GameManager.opt_speedo = true;
					}
					// The new toggle state is stored as 1 or 0 so it outlasts the session.
					UnityEngine.PlayerPrefs.SetInt("opt_speedo", (!GameManager.opt_speedo ? 0 : 1));
				}
				if (UnityEngine.Input.GetButtonDown("rearViewmirror"))
				{
					if (GameManager.opt_mirror)
					{
						gameTimer.rev_mirror.SetActiveRecursively(false);
						GameManager.opt_mirror = false;
					}
					else
					{
						gameTimer.rev_mirror.SetActiveRecursively(true);
						GameManager.opt_mirror = true;
					}
					UnityEngine.PlayerPrefs.SetInt("opt_mirror", (!GameManager.opt_mirror ? 0 : 1));
				}
				// Pausing sets timeScale to 0, which stops physics, scaled waits and the clock;
				// the overlay follows the state.
				if (UnityEngine.Input.GetButtonDown("Pause"))
				{
					if (GameManager.pausing)
					{
						GameManager.pausing = false;
						UnityEngine.Time.timeScale = 1f;
						pause_gui.guiTexture.enabled = false;
					}
					else
					{
						GameManager.pausing = true;
						UnityEngine.Time.timeScale = 0f;
						pause_gui.guiTexture.enabled = true;
					}
				}
				// Only button releases are handled here; each release clears its GameManager flag.
				if (UnityEngine.Input.GetButtonUp("jump"))
				{
					GameManager.jumping = false;
				}
				if (UnityEngine.Input.GetButtonUp("reset"))
				{
					GameManager.resetting = false;
				}
				if (UnityEngine.Input.GetButtonUp("mirror"))
				{
					GameManager.mirroring = false;
				}
				// Each camera button acts on release and enables exactly one of the four cameras.
				if (UnityEngine.Input.GetButtonUp("camMain"))
				{
					this.camMain.enabled = true;
					this.camTop.enabled = false;
					gameTimer.camPOV.enabled = false;
					gameTimer.camLOCK.enabled = false;
				}
				if (UnityEngine.Input.GetButtonUp("camTop"))
				{
					this.camMain.enabled = false;
					this.camTop.enabled = true;
					gameTimer.camPOV.enabled = false;
					gameTimer.camLOCK.enabled = false;
				}
				if (UnityEngine.Input.GetButtonUp("camPOV"))
				{
					this.camMain.enabled = false;
					this.camTop.enabled = false;
					gameTimer.camPOV.enabled = true;
					gameTimer.camLOCK.enabled = false;
				}
				if (UnityEngine.Input.GetButtonUp("camLOCK"))
				{
					this.camMain.enabled = false;
					this.camTop.enabled = false;
					gameTimer.camPOV.enabled = false;
					gameTimer.camLOCK.enabled = true;
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Music is lowered to 0.22 for the countdown. After 2 s the countdown sound plays on this
	/// object's AudioSource if sound effects are allowed. Each number then shows for one second, so
	/// can_start turns true 5 s after the call. "GO!" clears and the music volume is restored one
	/// second after that.
	/// </summary>
	public virtual System.Collections.IEnumerator countdown_go()
	{
		GameManager.instance.music_volume(0.22f);
		yield return new UnityEngine.WaitForSeconds(2);
		if (GameManager.instance.can_sfx())
		{
			this.transform.audio.volume = 3;
			this.transform.audio.Play();
		}
		this.countdown.text = "Start in 3";
		this.timer.text = "Start in 3";
		yield return new UnityEngine.WaitForSeconds(1);
		this.countdown.text = "Start in 2";
		this.timer.text = "Start in 2";
		yield return new UnityEngine.WaitForSeconds(1);
		this.countdown.text = "Start in 1";
		this.timer.text = "Start in 1";
		yield return new UnityEngine.WaitForSeconds(1);
		this.countdown.text = "GO!";
		GameManager.can_start = true;
		yield return new UnityEngine.WaitForSeconds(1);
		this.countdown.text = string.Empty;
		GameManager.instance.music_volume(GameManager.opt_volume);
	}
	
	/// <summary>
	/// Plays the clip on this object's AudioSource with the music lowered, checks once per frame
	/// until playback ends, then restores the saved music volume.
	/// </summary>
	public virtual System.Collections.IEnumerator playSound(object clip)
	{
		this.transform.audio.clip = (UnityEngine.AudioClip)clip;
		GameManager.instance.music_volume(0.22f);
		this.transform.audio.Play();
		while (this.audio.isPlaying)
		{
			yield return null;
		}
		GameManager.instance.music_volume(GameManager.opt_volume);
	}
	
	public virtual void Main()
	{
	}
	
}
