/*
 * Drives level machinery and visual-option controllers through a host that steps the engine frame
 * by frame, then checks positions, velocities, animations, sounds and active states against
 * expected numbers. Each test begins with Scene.Fresh, so no engine or static state carries over
 * from an earlier test. Small helpers build the scene pieces: Part hangs a collider child under a
 * root and adds a script to it, Animated makes an object with playable clips, and Controllers
 * builds one object per option controller with its looks set in advance. All timing is in game
 * time through Host.RunSeconds and Level.Until, so each expected duration is a count of stepped
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelMachineryTests {
	[Fact]
	public void Job19_LevelMachinery_Platforms() {
		Scene.Fresh();
		Transform p9 = Scene.Add<Platform_09_1>("Platform_09_1").transform;
		// The platform starts here and is expected to travel until x reaches -2.75, where its
		// height has dropped to 30, then return to x of about -0.03 at its starting height.
		p9.localPosition = new Vector3(-0.029f, 32.572f, 0f);
		Level.Until(() => p9.localPosition.x <= -2.75f, 6f);
		// The third argument is a count of decimal places, so both values are compared after
		// rounding to one decimal.
		Assert.Equal(30f, p9.localPosition.y, 1);
		Level.Until(() => p9.localPosition.x >= -0.03f, 6f);
		Assert.Equal(32.572f, p9.localPosition.y, 1);
		// A Level 4 platform holds 2 s at its far stop before it comes back.
		Transform p4 = Scene.Add<Platform_04>("Platform_04").transform;
		Level.Until(() => p4.localPosition.z <= -10.01181f, 7f);
		// At 1.9 s after reaching its far stop the platform must still be there, inside its 2 s
		// hold; the return trip is then allowed 6 s.
		Host.RunSeconds(1.9f);
		Assert.True(p4.localPosition.z <= -10.01181f);
		Level.Until(() => p4.localPosition.z >= 0f, 6f);
		// A spin platform plays its animation after a random 1..7 s; a bubble spins 75 degrees a second.
		Animation spin = Scene.Add<Animation>("Platform_Spin_Short");
		spin.clip = new AnimationClip { length = 2f };
		spin.gameObject.AddComponent<Platform_Spin_Short>();
		// Until returns the game time it waited, so the 1 s lower bound shows the animation did
		// not start at once, and the 8 s limit leaves room beyond the longest random delay.
		Assert.InRange(Level.Until(() => spin.isPlaying, 8f), 1f, 8f);
		Transform bubble = Scene.Add<bonus_1to41_Spinner>("bubble").transform;
		Host.RunSeconds(1f);
		// At 75 degrees a second, one second gives 75; the 5 degree margin on each side allows for
		// frame steps.
		Assert.InRange(bubble.eulerAngles.y, 70f, 80f);
	}

	/// <summary>
	/// Builds a child with a BoxCollider under root and returns the script T added to it, so tests
	/// can send collision and trigger messages straight to that script.
	/// </summary>
	static T Part<T>(GameObject root, string name) where T : Component {
		var go = new GameObject(name, typeof(BoxCollider));
		go.transform.parent = root.transform;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The default clip and each named clip last 1 s, so isPlaying and IsPlaying(name) can be
	/// checked right after a trigger.
	/// </summary>
	static GameObject Animated(string name, params string[] clips) {
		var go = new GameObject(name, typeof(Animation));
		go.animation.clip = new AnimationClip { length = 1f };
		foreach (string c in clips) go.animation.AddClip(new AnimationClip { length = 1f }, c);
		return go;
	}

	[Fact]
	public void Job19_LevelMachinery_CarParts() {
		Scene.Fresh();
		Scene.Manager();
		Collider camMain = new GameObject("camera_Main", typeof(BoxCollider)).collider, camTop = new GameObject("camera_Top", typeof(BoxCollider)).collider;
		Rigidbody car = new GameObject("Car", typeof(Rigidbody)).rigidbody;
		// Without gravity the car's velocity changes only when a machine sets it, so exact vectors
		// can be compared.
		car.useGravity = false;
		Collider body = Part<CarColliderSetup>(car.gameObject, "body").collider;
		GameObject paddles = Animated("Paddles"), puncher = Animated("Puncher");
		Level4_Paddles arm = Part<Level4_Paddles>(paddles, "trigger");
		Level4_Collider bat = Part<Level4_Collider>(paddles, "bat");
		// The bat holds the trigger's script, which is how the collision side learns whether the
		// paddles are armed.
		bat.padd = arm;
		Level4_Punch punch = Part<Level4_Punch>(puncher, "punch");
		var lever = new GameObject("Lever", typeof(BoxCollider), typeof(AudioSource));
		Level7_Lever pull = lever.AddComponent<Level7_Lever>();
		pull.ignore = new GameObject("LeverBase", typeof(BoxCollider)).collider;
		pull.gate = new GameObject("Gate");
		pull.gate.transform.position = new Vector3(0f, -0.6f, 0f);
		pull.leverGO = Animated("LeverArm", "Lever_Down", "Lever_Up");
		pull.leverSound = Scene.Clip(0.5f);
		pull.gateSound = Scene.Clip(5f);
		// One frame lets the scripts run their start code, which sets up the ignored collisions
		// checked next.
		Host.Frame();
		Assert.True(Physics.GetIgnoreCollision(camMain, body) && Physics.GetIgnoreCollision(camTop, body));
		Assert.True(Physics.GetIgnoreCollision(pull.ignore, lever.collider));
		// The paddles throw the car back and up once their trigger has armed them, and only once.
		bat.SendMessage("OnCollisionEnter", new Collision(body));
		// The paddles are not armed yet, so this hit leaves the velocity at zero.
		Assert.Equal(Vector3.zero, car.velocity);
		arm.SendMessage("OnTriggerEnter", body);
		Assert.True(paddles.animation.isPlaying);
		bat.SendMessage("OnCollisionEnter", new Collision(body));
		// Once armed, the hit sets the velocity to (0, 10, -20): 10 up and 20 back along z.
		Assert.True(Level.Near(new Vector3(0f, 10f, -20f), car.velocity));
		car.velocity = Vector3.zero;
		// A further hit after the throw leaves the velocity at zero, so the throw happens once.
		bat.SendMessage("OnCollisionEnter", new Collision(body));
		Assert.Equal(Vector3.zero, car.velocity);
		// The punch stands at its place, punches the car back and is moved by its animation's events.
		Assert.True(Level.Near(new Vector3(-26.43706f, -6.104779f, 52.62513f), punch.transform.position));
		car.velocity = new Vector3(1f, 2f, 3f);
		punch.SendMessage("OnTriggerEnter", body);
		Assert.True(puncher.animation.isPlaying);
		// Only z is replaced: (1, 2, 3) becomes (1, 2, -50).
		Assert.True(Level.Near(new Vector3(1f, 2f, -50f), car.velocity));
		punch.SendMessage("move_puncher", 0.5f);
		// The event argument moves the punch back along z: 52.62513 - 0.5 = 52.12513, compared to
		// three decimals.
		Assert.Equal(52.12513f, punch.transform.position.z, 3);
		// BallReturn puts a pinball back, nothing else.
		var ballReturn = new GameObject("BallReturn", typeof(BoxCollider), typeof(BallReturn));
		Collider ball = new GameObject("Pinball", typeof(BoxCollider)).collider;
		ballReturn.SendMessage("OnTriggerEnter", ball);
		ballReturn.SendMessage("OnTriggerEnter", body);
		// The pinball is moved to a fixed return spot, while the car body, sent the same trigger,
		// stays at the origin.
		Assert.True(Level.Near(new Vector3(-26.3213f, -6.224166f, 43.32477f), ball.transform.position));
		Assert.Equal(Vector3.zero, body.transform.position);
		// The lever: down, a second later the gate rises with its sound; pulls are ignored until 6 s after it stops.
		lever.SendMessage("OnTriggerEnter", body);
		Assert.True(pull.leverGO.animation.IsPlaying("Lever_Down"));
		Assert.True(lever.audio.isPlaying && lever.audio.clip == pull.leverSound);
		// 1.1 s is past the one-second wait, so the source has switched from the lever clip to the
		// gate clip.
		Host.RunSeconds(1.1f);
		Assert.True(lever.audio.isPlaying && lever.audio.clip == pull.gateSound);
		Level.Until(() => pull.gate.transform.position.y >= 20f, 3f);
		// After the gate reaches 20, one more frame is needed before the sound is seen stopped.
		Host.Frame();
		Assert.False(lever.audio.isPlaying);
		// 5.5 s after the gate stops is still inside the 6 s lockout, so the next pull plays
		// nothing; 0.6 s more passes it.
		Host.RunSeconds(5.5f);
		lever.SendMessage("OnTriggerEnter", body);
		Assert.False(pull.leverGO.animation.isPlaying);
		Host.RunSeconds(0.6f);
		lever.SendMessage("OnTriggerEnter", body);
		// After a raise, the next pull plays Lever_Up and, a second later, lowers the gate to
		// about -0.5 with its sound.
		Assert.True(pull.leverGO.animation.IsPlaying("Lever_Up"));
		Host.RunSeconds(1.1f);
		Assert.True(lever.audio.isPlaying && pull.gate.transform.position.y < 20f);
		Level.Until(() => pull.gate.transform.position.y <= -0.5f, 3f);
		// Without the cameras the collider setup only says so.
		Object.Destroy(camMain.gameObject);
		Object.Destroy(camTop.gameObject);
		Part<CarColliderSetup>(car.gameObject, "body2");
		// No assertion follows: this frame only has to run without throwing once both cameras are
		// gone.
		Host.Frame();
	}

	// Each visual option controller's object, with the looks the options are to change.
	static Dictionary<string, GameObject> Controllers(bool looks) {
		var made = new Dictionary<string, GameObject>();
		// Stores each object under its own name, so tests index the result by that name or by the
		// controller type's name.
		GameObject Make(string name, params System.Type[] types) { return made[name] = new GameObject(name, types); }
		Make("night", typeof(Light), typeof(nighttimeController));
		// Both tests pass looks opposite to the result the options should give, so a controller
		// that changes nothing fails its check.
		Make("sun", typeof(Light), typeof(lightShadowController)).light.shadows = looks ? LightShadows.Soft : LightShadows.None;
		foreach (System.Type t in new[] { typeof(envShadowController), typeof(carShadowController) }) {
			Renderer r = Make(t.Name, typeof(MeshRenderer), t).renderer;
			// Casting and receiving both start at looks, the opposite of what each test expects.
			r.castShadows = r.receiveShadows = looks;
			// One material with no shader gives a readable color: it is expected to stay white in
			// the day case and turn to blue 0.3 in the night case.
			r.materials = new[] { new Material((Shader)null) };
		}
		// The fake shadow object has a child named blob; both are expected hidden in the day case
		// and shown in the night case.
		new GameObject("blob").transform.parent = Make("fake", typeof(fakeShadowController)).transform;
		Make("bonusLight", typeof(bonusLightController));
		// bonus_LOW is expected inactive in the day case and active in the night case; bonus_icon
		// and bonus_box the reverse.
		foreach (string n in new[] { "bonus_icon", "bonus_LOW", "bonus_box" }) Make(n, typeof(bonus_lowtech));
		return made;
	}

	[Fact]
	public void Job20_VisualOptions() {
		Scene.Fresh();
		// Day on good hardware: real shadows, environment shadows, bonus lights.
		GameManager.opt_nighttime = 0;
		GameManager.opt_realshadows = GameManager.opt_environmentshadows = GameManager.opt_bonuslights = true;
		// With lowspec and forcelights off, the sun light is expected to keep the Auto render
		// mode.
		GameManager.opt_forcelights = GameManager.opt_lowspec = false;
		var day = Controllers(false);
		Host.Frame();
		Assert.False(day["night"].active);
		Assert.Equal(LightShadows.Soft, day["sun"].light.shadows);
		Assert.Equal(LightRenderMode.Auto, day["sun"].light.renderMode);
		Assert.True(day["envShadowController"].renderer.castShadows);
		Assert.True(day["carShadowController"].renderer.castShadows && day["carShadowController"].renderer.receiveShadows);
		Assert.False(day["fake"].active || day["fake"].transform.GetChild(0).gameObject.active);
		Assert.True(day["bonusLight"].active && day["bonus_icon"].active && day["bonus_box"].active);
		Assert.False(day["bonus_LOW"].active);
		Assert.Equal(Color.white, day["envShadowController"].renderer.material.color);
		// Night on low hardware without shadow support, optimum night visuals, forced vertex lights.
		GameManager.opt_nighttime = 1;
		GameManager.opt_realshadows = false;
		GameManager.opt_nighttimeoptimum = GameManager.opt_forcelights = GameManager.opt_lowspec = true;
		// Shadow support is reported missing on top of realshadows being off, and both shadow
		// renderers are expected to stop casting and receiving.
		SystemInfo.supportsShadows = false;
		var night = Controllers(true);
		Host.Frame();
		Assert.True(night["night"].active);
		Assert.Equal(LightRenderMode.ForceVertex, night["night"].light.renderMode);
		Assert.Equal(LightShadows.None, night["sun"].light.shadows);
		Assert.Equal(LightRenderMode.ForceVertex, night["sun"].light.renderMode);
		foreach (string n in new[] { "envShadowController", "carShadowController" })
			Assert.False(night[n].renderer.castShadows || night[n].renderer.receiveShadows);
		Assert.Equal(0.3f, night["envShadowController"].renderer.material.color.b);
		Assert.True(night["fake"].active && night["fake"].transform.GetChild(0).gameObject.active);
		Assert.False(night["bonusLight"].active || night["bonus_icon"].active || night["bonus_box"].active);
		Assert.True(night["bonus_LOW"].active);
	}
}
