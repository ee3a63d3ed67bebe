using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Builds what the game's scenes would hold, on a fresh engine.
static class Scene {
	static Dictionary<FieldInfo, object> s_Initial;

	// A fresh engine and the game's static state as it is when the program starts.
	public static void Fresh() {
		Host.Reset();
		if (s_Initial == null) {
			s_Initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in new[] { typeof(GameManager), typeof(Wheel), typeof(WheelTrike), typeof(SmoothFollow), typeof(gameTimer), typeof(Typing) })
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) s_Initial[f] = f.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> initial in s_Initial) initial.Key.SetValue(null, initial.Value);
	}

	public static T Add<T>(string name) where T : Component {
		return new GameObject(name).AddComponent<T>();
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
