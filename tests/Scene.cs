using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds what the game's scenes would hold, on a fresh engine.
static class Scene {
	/// <summary>
	/// These are static field values taken at the first Fresh. Every later call writes them back,
	/// so no test sees another's statics.
	/// </summary>
	static Dictionary<FieldInfo, object> s_Initial;

	// A fresh engine and the game's static state as it is when the program starts.
	public static void Fresh() {
		Host.Reset();
		// The snapshot is taken once per process, so the first Fresh must come before anything
		// changes these statics.
		if (s_Initial == null) {
			s_Initial = new Dictionary<FieldInfo, object>();
			// DeclaredOnly keeps each type's own fields. Consts and readonly fields are skipped
			// because they cannot be written back.
			foreach (Type t in new[] { typeof(GameManager), typeof(Wheel), typeof(WheelTrike), typeof(SmoothFollow), typeof(gameTimer), typeof(Typing) })
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) s_Initial[f] = f.GetValue(null);
		}
		// Values are put back as the same references, so changes made inside a saved object or
		// array are not undone.
		foreach (KeyValuePair<FieldInfo, object> initial in s_Initial) initial.Key.SetValue(null, initial.Value);
	}

	public static T Add<T>(string name) where T : Component {
		return new GameObject(name).AddComponent<T>();
	}

	static GameObject Child(Transform parent, string name, params Type[] components) {
		var go = new GameObject(name, components);
		go.transform.parent = parent;
		return go;
	}

	// The game's car prefab: the car script T on a body, its wheels W by name and place, the audio sources, exhaust and
	// particles its fields name, the Mirror, Graphics/camera_POV and camera_LOCK with their image effects, and its tuning.
	public static T Car<T, W>(params (string name, float x, float z)[] wheels) where T : MonoBehaviour where W : Wheel {
		var root = new GameObject("Car", typeof(Rigidbody), typeof(BoxCollider));
		root.layer = 2; // Ignore Raycast: the wheels' rays pass the body
		((BoxCollider)root.collider).center = new Vector3(0f, 0.8f, 0f);
		((BoxCollider)root.collider).size = new Vector3(1.6f, 0.6f, 3.6f);
		Transform graphics = Child(root.transform, "Graphics").transform;
		Child(root.transform, "Mirror");
		T car = root.AddComponent<T>();
		// Only T's public fields are filled, by type: clips, cameras under Graphics, emitters, and
		// Transforms that carry a sound.
		foreach (FieldInfo f in typeof(T).GetFields()) {
			if (f.FieldType == typeof(AudioClip)) f.SetValue(car, Clip(1f));
			else if (f.FieldType == typeof(Camera)) {
				// A camPOV field gives camera_POV. A camera field whose name has fewer than three
				// letters throws here.
				GameObject cam = Child(graphics, "camera_" + f.Name.Substring(3), typeof(Camera), typeof(MotionBlur), typeof(GlowEffect));
				cam.GetComponent<MotionBlur>().enabled = false;
				f.SetValue(car, cam.camera);
			}
			else if (f.FieldType == typeof(ParticleEmitter)) f.SetValue(car, Child(root.transform, f.Name, f.FieldType).GetComponent(f.FieldType));
			else if (f.FieldType == typeof(Transform) && !f.Name.StartsWith("wheel")) {
				GameObject source = Child(root.transform, f.Name, typeof(AudioSource));
				source.audio.clip = Clip(1f);
				f.SetValue(car, source.transform);
			}
		}
		foreach (var w in wheels) {
			GameObject wheel = Child(root.transform, "wheel" + w.name, typeof(W));
			wheel.transform.localPosition = new Vector3(w.x, 0f, w.z);
			// T needs a public field named "wheel" plus each wheel's name, such as wheelFL.
			// Without it GetField gives null and SetValue throws.
			typeof(T).GetField("wheel" + w.name).SetValue(car, wheel.transform);
		}
		root.rigidbody.mass = 10f;
		// T is only known to be a MonoBehaviour, so the tuning fields are set by name at run time.
		// A T lacking one of them throws.
		dynamic c = car;
		c.frontWheelSteering = c.frontWheelDrive = c.rearWheelDrive = true;
		c.maxSteeringAngle = 30f;
		c.minSteeringAngle = 10f;
		c.highSpeed = c.maxMotorSpeed = 30f;
		c.maxAcceleration = 10f;
		c.minTorque = 60f;
		c.maxTorque = 150f;
		c.motorDrag = 1f;
		return car;
	}

	// Presses a key or button for one frame, then releases it for one (Down acts in the first, Up in the second).
	public static void Tap(string key) {
		Host.Press(key);
		Host.Frame();
		Host.Release(key);
		Host.Frame();
	}

	public static AudioClip Clip(float length) {
		return new AudioClip { name = "clip", length = length };
	}

	// The first scene's GameManager with its music source and four tracks, after its first frame (which loads _Title
	// and so clears the scene: make it before the other objects).
	public static GameManager Manager() {
		GameManager manager = Add<GameManager>("GameManager");
		manager.audioclip = Add<AudioSource>("Music").transform;
		manager.Track1 = Clip(100);
		manager.Track2 = Clip(100);
		manager.Track3 = Clip(100);
		manager.Track4 = Clip(100);
		Host.Frame();
		return manager;
	}
}
