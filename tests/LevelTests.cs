/*
 * Plays level sessions against the game's timer, manager and car scripts: Level builds one scene
 * the way a level holds it, and each test steps frames, taps keys or sends trigger messages, then
 * reads GameManager statics, HUD texts and object states. The Level constructor calls Scene.Fresh,
 * so each new Level discards the previous scene and static state, which the bubble and trick test
 * relies on when it builds a second level. The first Host.Frame after construction lets the game
 * load the level: waypoints turn into bonuses, a car comes from the prefab and the cameras are set
 * up. Level.Until and Level.Near are the shared waiting and comparing helpers.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A level scene as the game's levels hold it: the manager, gameTimer with its texts, cameras, speedo and pause overlay, the
// HUD objects the car looks up, spawn points over ground, bonus waypoints and a car prefab. Host.Frame() then loads it.
class Level {
	/// <summary>
	/// Tests accept either spawn point, since they check only that the car sits on one of them.
	/// </summary>
	public static readonly Vector3[] spawns = { new Vector3(10f, 2f, 5f), new Vector3(-30f, 4f, 40f) };
	public static readonly Vector3[] waypoints = { new Vector3(1f, 1f, 1f), new Vector3(2f, 1f, 2f), new Vector3(3f, 1f, 3f) };
	/// <summary>
	/// Each suffix is joined to "wp" for a waypoint tag and to "bonus_" for the object expected in
	/// its place.
	/// </summary>
	public static readonly string[] bonuses = { "100p", "500p", "5000p" };
	public gameTimer game;
	public Camera camMain, camTop;
	public GUIText timer, countdown;
	public GameObject speedo;

	public Level(string mode, bool bonus = false) {
		Scene.Fresh();
		Scene.Manager();
		// Set after Scene.Fresh, which restores the GameManager statics to their starting values.
		GameManager.gameMode = mode;
		GameManager.opt_gamebonus = bonus;
		game = Scene.Add<gameTimer>("Timer");
		// The timer's audio source and its a321 field get the same 4 s clip.
		game.gameObject.AddComponent<AudioSource>().clip = game.a321 = Scene.Clip(4f);
		game.timer = timer = Scene.Add<GUIText>("timer");
		game.countdown = countdown = Scene.Add<GUIText>("countdown");
		game.pause_gui = Scene.Add<GUITexture>("pause_gui").transform;
		game.camMain = camMain = Cam("camera_Main");
		camMain.gameObject.AddComponent<SmoothFollow>();
		game.camTop = camTop = Cam("camera_Top");
		speedoManager gauge = Scene.Add<speedoManager>("speedo");
		gauge.gameObject.AddComponent<GUITexture>();
		// 51 frames cover indexes 0 through 50; Job18 expects index km/h divided by 2, so 100 km/h
		// shows frame 50.
		gauge.speedo = Textures(51);
		gauge.speedotxt = Scene.Add<GUIText>("speedotxt");
		gauge.speedotxt.transform.parent = gauge.transform;
		(game.speedo = speedo = gauge.gameObject).SetActiveRecursively(false);
		// These HUD objects are found by name rather than assigned; the GUITextures start disabled
		// so a test can see them switched on, as flash_hangtime and trickmaster are in the trick
		// test.
		foreach (string n in new[] { "superspinout", "trickmaster", "collectedError", "flash_superspin", "flash_hangtime", "flash_hangtimeA", "flash_hangtimeI" })
			Scene.Add<GUITexture>(n).enabled = false;
		foreach (string n in new[] { "nextBubble", "trick_superspin", "trick_hangtime", "trick_hangtimeA", "trick_hangtimeI" })
			Scene.Add<GUIText>(n);
		// Tags wp100p, wp500p and wp5000p at the three waypoints, in order.
		for (int i = 0; i < 3; i++) Tagged("wp" + bonuses[i], waypoints[i]);
		// Three separate prefabs of the same trigger shape, one per bonus value.
		game.bonus_100p = Host.Prefab(Pickup("pickup"));
		game.bonus_500p = Host.Prefab(Pickup("pickup"));
		game.bonus_5000p = Host.Prefab(Pickup("pickup"));
		foreach (Vector3 s in spawns) {
			Tagged("spawn", s);
			var ground = new GameObject("ground", typeof(BoxCollider));
			// Each spawn point gets a 30 by 30 box just below it for the car to land on.
			ground.transform.position = s - new Vector3(0f, 1.051f, 0f);
			ground.GetComponent<BoxCollider>().size = new Vector3(30f, 1f, 30f);
		}
		game.car1 = CarPrefab();
	}

	/// <summary>
	/// Looked up by name on each call, so it follows the current car; once the car is destroyed,
	/// Unity's null comparison makes it false.
	/// </summary>
	public GameObject carGo { get { return GameObject.Find("Car"); } }

	// Runs the countdown to "GO!".
	public void Go() {
		// Job11 sees can_start still false at 4.5 s and true at 5.5 s; 5.1 s lies between, and the
		// assert confirms the start has been given.
		Host.RunSeconds(5.1f);
		Assert.True(GameManager.can_start);
	}

	static GameObject CarPrefab() {
		// Four wheels at x of plus or minus 0.8 and z of plus or minus 1.2 around the body.
		return Host.Prefab(Scene.Car<Car, Wheel>(("FL", -0.8f, 1.2f), ("FR", 0.8f, 1.2f), ("BL", -0.8f, -1.2f), ("BR", 0.8f, -1.2f)).gameObject);
	}

	static Camera Cam(string name) {
		var go = new GameObject(name, typeof(Camera), typeof(MotionBlur), typeof(GlowEffect));
		// Motion blur starts disabled so a test can see the option switch it on.
		go.GetComponent<MotionBlur>().enabled = false;
		return go.camera;
	}

	static void Tagged(string tag, Vector3 at) {
		var go = new GameObject(tag);
		go.tag = tag;
		go.transform.position = at;
	}

	public static Texture2D[] Textures(int n) {
		return Enumerable.Range(0, n).Select(i => new Texture2D()).ToArray();
	}

	// A trigger the car can drive into.
	public static GameObject Pickup(string name) {
		var go = new GameObject(name, typeof(BoxCollider));
		go.collider.isTrigger = true;
		return go;
	}

	public static bool Near(Vector3 a, Vector3 b, float tolerance = 1e-3f) {
		// Strictly less than the tolerance, 1e-3 by default.
		return Vector3.Distance(a, b) < tolerance;
	}

	// Runs frames until done() holds, at most max seconds; returns the game time it took.
	public static float Until(Func<bool> done, float max) {
		float start = Time.time;
		while (!done()) {
			// done() is checked before each frame, so a condition already true returns 0; the
			// assert fails with "timed out" once max game seconds have passed.
			Assert.True(Time.time - start < max, "timed out");
			Host.Frame();
		}
		return Time.time - start;
	}
}

public class LevelTests {
	[Fact]
	public void Job11_LevelStart() {
		var lv = new Level("timed", true);
		// Set after the constructor, because Scene.Fresh inside it would reset them.
		GameManager.opt_speedo = GameManager.opt_motionblur = true;
		GameManager.opt_lowspec = GameManager.opt_bloom = false;
		Host.Frame();
		for (int i = 0; i < 3; i++) {
			// The tagged waypoints are consumed and a bonus_ object stands at each one's spot.
			Assert.Empty(GameObject.FindGameObjectsWithTag("wp" + Level.bonuses[i]));
			Assert.True(Level.Near(Level.waypoints[i], GameObject.Find("bonus_" + Level.bonuses[i]).transform.position));
		}
		Transform car = lv.carGo.transform;
		Assert.Contains(Level.spawns, s => Level.Near(s, car.position));
		// SmoothFollow.target is static and is expected to point at the spawned car.
		Assert.Same(car, SmoothFollow.target);
		// Lifted 20 above the car, then SmoothFollow's first step: 10 behind and sinking toward its height.
		Vector3 cam = lv.camMain.transform.position;
		Assert.InRange(cam.y - car.position.y, 19f, 20f);
		Assert.Equal(10f, Vector2.Distance(new Vector2(cam.x, cam.z), new Vector2(car.position.x, car.position.z)), 3);
		foreach (Camera c in new[] { lv.camMain, lv.camTop, gameTimer.camPOV, gameTimer.camLOCK }) {
			// With motion blur on and bloom off, all four cameras, the car's two included, are
			// expected to have blur enabled and glow disabled.
			Assert.True(c.GetComponent<MotionBlur>().enabled);
			Assert.False(c.GetComponent<GlowEffect>().enabled);
		}
		// The POV camera is the one built under the car's Graphics child.
		Assert.Same(car.Find("Graphics/camera_POV").camera, gameTimer.camPOV);
		// Only the main camera stays enabled at the start.
		Assert.False(gameTimer.camPOV.enabled || gameTimer.camLOCK.enabled || lv.camTop.enabled);
		Assert.True(lv.speedo.active);
		// The countdown, in game time.
		Host.RunSeconds(1.5f);
		// At 1.5 s the timer shows Get Ready! with an empty countdown; each further second then
		// advances both texts through 3, 2 and 1.
		Assert.Equal("Get Ready!", lv.timer.text);
		Assert.Equal("", lv.countdown.text);
		foreach (string n in new[] { "3", "2", "1" }) {
			Host.RunSeconds(1f);
			Assert.Equal("Start in " + n, lv.countdown.text);
			Assert.Equal("Start in " + n, lv.timer.text);
			Assert.False(GameManager.can_start);
		}
		// At 5.5 s the countdown reads GO! and driving is allowed; one second later the countdown
		// text is cleared.
		Host.RunSeconds(1f);
		Assert.Equal("GO!", lv.countdown.text);
		Assert.True(GameManager.can_start);
		Host.RunSeconds(1f);
		Assert.Equal("", lv.countdown.text);
		Assert.InRange(GameManager.gameTimer, 1.3f, 1.6f);
		// The timer shows gameTimer with one decimal followed by " secs", for example "1.4 secs".
		Assert.Equal(GameManager.gameTimer.ToString("0.0") + " secs", lv.timer.text);
		// Fallen off the world: back to a spawn point.
		car.position = new Vector3(0f, -60f, 0f);
		// At y = -60 the car is far below the ground, and one frame is enough to put it back on a
		// spawn point.
		Host.Frame();
		Assert.Contains(Level.spawns, s => Level.Near(s, car.position));
		Host.Press("escape");
		Host.Frame();
		// Escape leaves for _Title, and the car is destroyed with the scene.
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.False(car);
	}

	[Fact]
	public void Job12_InGameKeys() {
		var lv = new Level("crazy");
		GameManager.opt_speedo = true;
		Host.Frame();
		// A pause during the countdown is ignored, so time keeps its normal scale.
		Scene.Tap("Pause");
		Assert.Equal(1f, Time.timeScale);
		lv.Go();
		Scene.Tap("Speedo");
		Assert.False(lv.speedo.active || GameManager.opt_speedo);
		// Toggling the speedo also writes the option to PlayerPrefs; the default of 9 makes a
		// missing key fail the check.
		Assert.Equal(0, PlayerPrefs.GetInt("opt_speedo", 9));
		Scene.Tap("Speedo");
		Assert.True(lv.speedo.active && GameManager.opt_speedo);
		Assert.Equal(1, PlayerPrefs.GetInt("opt_speedo"));
		Assert.False(gameTimer.rev_mirror.active);
		Scene.Tap("rearViewmirror");
		Assert.True(gameTimer.rev_mirror.active && GameManager.opt_mirror);
		Assert.Equal(1, PlayerPrefs.GetInt("opt_mirror"));
		Scene.Tap("Pause");
		// While paused, ten frames leave Time.time unchanged, and unpausing restores a time scale
		// of 1.
		Assert.True(GameManager.pausing && lv.game.pause_gui.guiTexture.enabled);
		float t = Time.time;
		Host.Frames(10);
		Assert.Equal(t, Time.time);
		Scene.Tap("Pause");
		Assert.False(GameManager.pausing || lv.game.pause_gui.guiTexture.enabled);
		Assert.Equal(1f, Time.timeScale);
		string[] keys = { "camMain", "camTop", "camPOV", "camLOCK" };
		Camera[] cams = { lv.camMain, lv.camTop, gameTimer.camPOV, gameTimer.camLOCK };
		// The order 1, 2, 3, 0 makes every tap change the camera; after each tap, exactly the
		// chosen camera is enabled.
		foreach (int i in new[] { 1, 2, 3, 0 }) {
			Scene.Tap(keys[i]);
			for (int j = 0; j < 4; j++) Assert.Equal(i == j, cams[j].enabled);
		}
		// The car's mirror turn and jump work again once their buttons are released and their second has passed.
		Transform car = lv.carGo.transform;
		GameManager.mirrorEnabled = GameManager.teleportEnabled = true;
		float rest = car.position.y;
		for (int round = 0; round < 2; round++) {
			float yaw = car.eulerAngles.y;
			Scene.Tap("mirror");
			// The mirror turn adds 180 degrees to the yaw, within 1 degree.
			Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(yaw + 180f, car.eulerAngles.y)), 0f, 1f);
			Scene.Tap("jump");
			// The jump must lift the car more than 1 unit above its rest height within 0.5 s; the
			// 1.5 s wait lets the second round use both buttons again.
			Level.Until(() => car.position.y > rest + 1f, 0.5f);
			Host.RunSeconds(1.5f);
		}
		// A teleport puts the car on the place's spot with the camera behind it in the same frame; then the car is free
		// to go and the next teleport can be used.
		Vector3 spot = new Vector3(-22.75653f, 33.09817f, 20.30738f);
		// The spot is the one for the default env_choice.
		Scene.Tap("teleport");
		Vector3 cam = lv.camMain.transform.position;
		Assert.True(Level.Near(spot, car.position));
		// The camera sits 5 above the car and 10 from it on the ground plane, set in the same
		// frame as the move.
		Assert.Equal(5f, cam.y - car.position.y, 3);
		Assert.Equal(10f, Vector2.Distance(new Vector2(cam.x, cam.z), new Vector2(car.position.x, car.position.z)), 3);
		Host.RunSeconds(0.5f);
		// Half a second later the car has moved more than 0.5 away from the spot.
		Assert.False(Level.Near(spot, car.position, 0.5f));
		Scene.Tap("teleport");
		Assert.True(Level.Near(spot, car.position));
		Assert.Equal(1, GameManager.teleports);
		// Another place's spot turns the car to its heading.
		Host.RunSeconds(0.5f);
		// env_choice 2 selects another place, with its own spot and a yaw of about 261 degrees.
		GameManager.env_choice = 2;
		Scene.Tap("teleport");
		Assert.True(Level.Near(new Vector3(37.47677f, 13.43068f, 11.34951f), car.position));
		Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(261.0852f, car.eulerAngles.y)), 0f, 1f);
	}

	[Fact]
	public void Job17_PickupsAndChallenges() {
		new Level("crazy", true);
		// Two frames let the level load and the car appear before it is looked up.
		Host.Frames(2);
		GameObject car = GameObject.Find("Car");
		GameManager.nitroTime = 10f;
		GameManager.teleports = 0;
		// Each hit is followed by 0.6 s, longer than the half-second window in which a pickup of
		// the same name is ignored.
		void Hit(GameObject pickup) {
			car.SendMessage("OnTriggerEnter", pickup.collider);
			Host.RunSeconds(0.6f);
		}
		// Each pickup name with the bonScore gain it must add; Lantern also counts as a 5000
		// bonus, which is why bon5000 ends at 2.
		var gains = new (string, int)[] { ("bonus_100p", 100), ("bonus_500p", 500), ("bonus_5000p", 5000), ("Lantern", 5000),
			("bonus_nitro", 2500), ("bonus_teleport", 2500), ("bonus_mirror", 2500), ("bonus_jump", 2500) };
		foreach (var (name, gain) in gains) {
			int score = GameManager.bonScore;
			// The three bonus_ objects that replaced the waypoints are used where they exist; the
			// other names get fresh triggers.
			Hit(GameObject.Find(name) ?? Level.Pickup(name));
			Assert.Equal(score + gain, GameManager.bonScore);
			// Each pickup is removed after it is counted.
			Assert.False(GameObject.Find(name));
		}
		Assert.Equal((1, 1, 2), (GameManager.bon100, GameManager.bon500, GameManager.bon5000));
		Assert.True(GameManager.nitroEnabled && GameManager.teleportEnabled && GameManager.mirrorEnabled && GameManager.superjumpEnabled);
		// The nitro pickup takes nitroTime from 10 to 50, and the teleport pickup takes teleports
		// from 0 to 3.
		Assert.Equal(50f, GameManager.nitroTime);
		Assert.Equal(3, GameManager.teleports);
		Assert.True(car.GetComponent<Car>().audioBonus.audio.isPlaying);
		// A trigger of the same name within half a second is neither counted nor taken away.
		GameObject again = Level.Pickup("bonus_100p");
		// This fresh bonus_100p counts, raising bon100 to 2; the second one, sent in the same
		// frame, is ignored and survives.
		car.SendMessage("OnTriggerEnter", Level.Pickup("bonus_100p").collider);
		car.SendMessage("OnTriggerEnter", again.collider);
		Assert.True(again);
		Assert.Equal(2, GameManager.bon100);
	}

	[Fact]
	public void Job17_BubbleAndTrickChallenges() {
		new Level("1to21");
		Host.Frames(2);
		GameObject car = GameObject.Find("Car");
		GUIText next = GameObject.Find("nextBubble").guiText;
		GUITexture error = GameObject.Find("collectedError").guiTexture;
		Assert.Equal("01", next.text);
		// A bubble is a sphere_bubble collider under a parent named by its number; the parent is
		// what gets removed.
		GameObject Bubble(int n) {
			var sphere = new GameObject("sphere_bubble", typeof(BoxCollider));
			sphere.transform.parent = new GameObject(n.ToString()).transform;
			return sphere;
		}
		GameObject one = Bubble(1), three = Bubble(3);
		car.SendMessage("OnTriggerEnter", one.collider);
		Host.RunSeconds(0.6f);
		// Taking bubble 1 asks for 02 next, removes it, and scores 100 with a count of 1.
		Assert.Equal("02", next.text);
		Assert.False(GameObject.Find("1"));
		Assert.Equal((100, 1), (GameManager.bubbleScore, GameManager.bubbleCount));
		Assert.False(error.enabled);
		// Bubble 3 is out of order: next stays 02, the bubble stays, the score resets to 0 while
		// the count still rises, and the error image shows for about 2 s.
		car.SendMessage("OnTriggerEnter", three.collider);
		Assert.Equal("02", next.text);
		Assert.True(three); // left for later
		Assert.Equal((0, 2), (GameManager.bubbleScore, GameManager.bubbleCount));
		Assert.True(error.enabled);
		Host.RunSeconds(2.1f);
		Assert.False(error.enabled);

		// A new Level resets the statics, so the trick counters start from zero.
		new Level("Trick");
		Host.Frames(2);
		GUIText[] texts = new[] { "trick_superspin", "trick_hangtime", "trick_hangtimeA", "trick_hangtimeI" }.Select(n => GameObject.Find(n).guiText).ToArray();
		// The targets 20, 30 and 10 are shown with two digits, and 5 with one.
		Assert.Equal(new[] { "00/20", "00/30", "00/10", "0/5" }, texts.Select(t => t.text));
		GameManager.hangTime = 3;
		Host.Frame();
		Assert.Equal("03/30", texts[1].text);
		// Reaching 3 hang time shows its flash image and the trickmaster image.
		Assert.True(GameObject.Find("flash_hangtime").guiTexture.enabled && GameObject.Find("trickmaster").guiTexture.enabled);
		GameManager.superSpin = 20;
		GameManager.hangTime = 30;
		GameManager.hangTimeA = 10;
		Host.Frame();
		Assert.Equal(new[] { "Done", "Done", "Done", "0/5" }, texts.Select(t => t.text));
		// With three of four targets done the scores scene is not loaded yet; completing the last
		// one loads it.
		Assert.NotEqual("_Scores", Application.loadedLevelName);
		GameManager.hangTimeI = 5;
		Host.Frame();
		Assert.Equal("Done", texts[3].text);
		Assert.Equal("_Scores", Application.loadedLevelName);
	}

	[Fact]
	public void Job18_HUD() {
		var lv = new Level("crazy");
		GameManager.opt_speedo = true;
		nitroManager nitro = Scene.Add<nitroManager>("nitro");
		nitro.gameObject.AddComponent<GUITexture>();
		// 51 nitro frames, indexes 0 to 50, picked by nitroTime.
		nitro.nitro = Level.Textures(51);
		topIcons top = Scene.Add<topIcons>("topIcons");
		top.gameObject.AddComponent<GUITexture>();
		top.top_noBonus = new Texture2D();
		// One child per bonus kind; with no bonus collected, all stay inactive and the top shows
		// top_noBonus.
		foreach (string n in new[] { "bon100", "bon500", "bon5000" }) new GameObject(n).transform.parent = top.transform;
		fps rate = Scene.Add<fps>("fps");
		Host.Frame();
		lv.Go();
		Assert.Same(top.top_noBonus, top.guiTexture.texture);
		Assert.DoesNotContain(top.transform.Cast<Transform>(), t => t.gameObject.active);
		// The FPS Counter shows only while its option is on.
		Assert.False(rate.guiText.enabled);
		GameManager.opt_fps = true;
		Host.Frame();
		Assert.True(rate.guiText.enabled);
		Assert.Equal("50", rate.guiText.text);
		// Nitro: off until the pickup, drains 20 a second while held, recharges 2 a second.
		Assert.False(nitro.guiTexture.enabled);
		lv.carGo.SendMessage("OnTriggerEnter", Level.Pickup("bonus_nitro").collider);
		Host.Press("nitro");
		Host.RunSeconds(1f);
		// While the button is held, nitro reads 2.5 and nitroTime ends near 30 after one second.
		Assert.Equal(2.5f, GameManager.nitro);
		Assert.InRange(GameManager.nitroTime, 29.5f, 30.5f);
		Assert.True(nitro.guiTexture.enabled);
		// The texture is the frame at nitroTime's integer part, for example index 30.
		Assert.Same(nitro.nitro[(int)GameManager.nitroTime], nitro.guiTexture.texture);
		float held = GameManager.nitroTime;
		Host.Release("nitro");
		Host.RunSeconds(1f);
		Assert.Equal(1f, GameManager.nitro);
		// After release, nitro falls back to 1 and nitroTime climbs by about 2 in one second.
		Assert.InRange(GameManager.nitroTime - held, 1.9f, 2.1f);
		// Half a second of throttle from rest: holding the nitro makes the car faster.
		Transform car = lv.carGo.transform;
		Vector3 start = car.position;
		// Resets position, velocity and motor speed so both runs start from rest at the same spot,
		// then holds full throttle for 0.5 s.
		float Throttle(bool boost) {
			car.position = start;
			car.rigidbody.velocity = Vector3.zero;
			car.GetComponent<Car>().motorSpeed = 0f;
			if (boost) Host.Press("nitro");
			Host.SetAxis("Vertical", 1f);
			Host.RunSeconds(0.5f);
			Host.SetAxis("Vertical", 0f);
			Host.Release("nitro");
			return car.rigidbody.velocity.magnitude;
		}
		float plain = Throttle(false), boosted = Throttle(true);
		// The boosted run must end faster than 1.5 times the plain run; the message shows both
		// speeds.
		Assert.True(boosted > plain * 1.5f, plain + " -> " + boosted);
		// The speedo shows the car's km/h, at most 100 (in the air, where no wheel holds the car back).
		car.position += Vector3.up * 50f;
		// 50 up, the car is off the ground, so the velocity set below is not changed by the
		// wheels.
		speedoManager gauge = lv.speedo.GetComponent<speedoManager>();
		// 20 units a second times 3.6 is 72, shown as "072" with frame 36; 50 gives 180, capped at
		// 100 with frame 50.
		foreach (var (speed, text) in new[] { (20f, "072"), (50f, "100") }) {
			lv.carGo.rigidbody.velocity = new Vector3(0f, 0f, speed);
			Host.Frames(2);
			Assert.Equal(text, gauge.speedotxt.text);
			Assert.Same(gauge.speedo[int.Parse(text) / 2], gauge.guiTexture.texture);
		}
	}
}
