using UnityEngine;
using Xunit;

public class DrivingTests {
	static BoxCollider ground;

	// The level around the game's car prefab: T the car script, W its wheel script, the wheels by name and place.
	static dynamic Build<T, W>(Vector3 at, params (string name, float x, float z)[] wheels) where T : MonoBehaviour where W : Wheel {
		// The engine state is static, so every build starts from a fresh scene before the manager
		// is added.
		Scene.Fresh();
		Scene.Manager();
		GameManager.can_start = true;
		GameManager.opt_bumpsound = false; // "Turn Off Car Bump Sound" unticked: the landing is heard
		foreach (string name in new[] { "superspinout", "trickmaster", "collectedError" }) Scene.Add<GUITexture>(name);
		ground = Scene.Add<BoxCollider>("Ground");
		ground.size = new Vector3(1000f, 1f, 1000f);
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		T car = Scene.Car<T, W>(wheels);
		car.transform.position = at;
		Host.Frame();
		return car;
	}

	static dynamic BuildCar(float y) { return Build<Car, Wheel>(new Vector3(0f, y, 0f), ("FL", -0.9f, 1.3f), ("FR", 0.9f, 1.3f), ("BL", -0.9f, -1.3f), ("BR", 0.9f, -1.3f)); }

	// Throttle, steering, brake, jump and landing, through the car's own wheels.
	static void Course(dynamic car) {
		Transform t = car.transform;
		Rigidbody body = car.rigidbody;
		Host.RunSeconds(1.2f);
		float rest = t.position.y;
		// After 1.2 s the car has settled on its wheels; rest is the height that the jump and
		// landing are measured against.
		Assert.InRange(rest, 0.3f, 1f);
		Host.SetAxis("Vertical", 1f);
		Host.RunSeconds(2f);
		Assert.True(t.position.z > 5f && Mathf.Abs(t.position.x) < 0.3f && car.motorSpeed > 0f, "drives forward: " + t.position);
		Host.SetAxis("Horizontal", 1f);
		Host.RunSeconds(1f);
		Assert.InRange(t.eulerAngles.y, 20f, 180f);
		Host.SetAxis("Horizontal", 0f);
		Host.SetAxis("Vertical", 0f);
		float speed = body.velocity.magnitude;
		Host.Press("brake");
		Host.Frames(5);
		Assert.True(car.audio_brakes.audio.isPlaying);
		Host.RunSeconds(0.5f);
		Assert.True(body.velocity.magnitude < speed * 0.2f, "brakes: " + speed + " -> " + body.velocity.magnitude);
		Host.Release("brake");
		Host.RunSeconds(1f);
		Host.Press("jump");
		Host.Frame();
		Host.Release("jump");
		car.SendMessage("OnCollisionExit", new Collision(ground)); // the body leaves the ground
		AudioSource bump = car.bump.audio;
		float top = 0f;
		int n = 0;
		// Runs frames until the landing's bump sound starts, at most 150; the airtime must come to
		// 0.6–2 s.
		for (; n < 150 && !bump.isPlaying; n++) {
			Host.Frame();
			top = Mathf.Max(top, t.position.y);
		}
		Assert.InRange(n * Host.frameTime, 0.6f, 2f);
		Assert.True(top > rest + 1f, "jumps: " + top);
		Host.RunSeconds(1f);
		Assert.InRange(t.position.y, rest - 0.2f, rest + 0.2f);
	}

	[Fact]
	public void Driving() { Course(BuildCar(0.6f)); }

	// The trike, then teleported and lifted into the air, where the right ctrl with an arrow spins it.
	[Fact]
	public void Trike() {
		dynamic trike = Build<CarTrike, WheelTrike>(new Vector3(0f, 0.6f, 0f), ("FL", -0.9f, 1.3f), ("FR", 0.9f, 1.3f), ("M", 0f, -1.3f));
		Course(trike);
		GameManager.teleportEnabled = true;
		GameManager.env_choice = 3;
		Scene.Tap("teleport"); // to the place's spot, turned to its heading
		// DeltaAngle handles the wrap at 360, so a heading just past 0 is not read as a large
		// error.
		Assert.InRange(Mathf.Abs(Mathf.DeltaAngle(45.42066f, trike.transform.eulerAngles.y)), 0f, 1f);
		GameObject gate = Level.Pickup("checkpoint");
		trike.SendMessage("OnTriggerEnter", gate.collider);
		Assert.True(gate); // only bonuses are taken away
		trike.transform.position += Vector3.up * 50f;
		Host.Frame();
		Rigidbody body = trike.rigidbody;
		Assert.True(body.angularVelocity.magnitude < 0.1f);
		// Right ctrl is held only for the length of the tap.
		Host.Press("right ctrl");
		Scene.Tap("left");
		Host.Release("right ctrl");
		Assert.True(body.angularVelocity.magnitude > 0.3f, "spins: " + body.angularVelocity);
	}

	// The camera ends behind and above a target that moves and faces another way than the camera did.
	[Fact]
	public void CameraFollow() {
		Scene.Fresh();
		Transform cam = Scene.Add<Camera>("Main Camera").transform;
		cam.gameObject.AddComponent<SmoothFollow>();
		Rigidbody target = Scene.Add<Rigidbody>("Car");
		target.useGravity = false;
		target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		target.velocity = new Vector3(10f, 0f, 0f);
		SmoothFollow.target = target.transform;
		Host.RunSeconds(5f);
		// 10 behind and 5 above along the target's facing, which is +x after its 90-degree turn,
		// not the camera's starting facing.
		Vector3 want = target.transform.position - target.transform.forward * 10f + Vector3.up * 5f;
		Assert.True((cam.position - want).magnitude < 0.1f, cam.position + " vs " + want);
		Assert.InRange(Vector3.Angle(cam.forward, target.transform.position - cam.position), 0f, 0.5f);
	}

	// A car falling long enough counts a hangtime, then an awesome and an insane one, each with its sound; a fast
	// spin in the air is a superspin.
	[Fact]
	public void Tricks() {
		dynamic car = BuildCar(100f);
		car.SendMessage("OnCollisionExit", new Collision(ground));
		AudioSource hang = car.audio_hangtime.audio, music = GameManager.instance.audioclip.audio;
		Host.Press("left shift");
		for (int i = 0; i < 10; i++) Scene.Tap("up");
		Host.Release("left shift");
		// After 0.8 s the spin has counted, but the fall is still too short for a hangtime.
		Host.RunSeconds(0.8f);
		Assert.Equal(1, GameManager.superSpin);
		Assert.True(GameObject.Find("superspinout").guiTexture.enabled && car.audio_spinout.audio.isPlaying);
		Assert.True(GameManager.rotScore > 0);
		Assert.Equal(0, GameManager.hangTime);
		Host.RunSeconds(0.8f);
		Assert.Equal(1, GameManager.hangTime);
		// The music drops to 0.22 while the hangtime sound plays.
		Assert.True(hang.isPlaying && hang.clip == car.hangTime && music.volume == 0.22f);
		Host.RunSeconds(1.2f);
		// Each later tier adds to its own counter, and hangTime stays at 1.
		Assert.True(GameManager.hangTime == 1 && GameManager.hangTimeA == 1 && hang.clip == car.hangTimeA);
		Host.RunSeconds(1f);
		Assert.True(GameManager.hangTimeA == 1 && GameManager.hangTimeI == 1 && hang.clip == car.hangTimeI);
	}
}
