// Stands in for Unity: the host's part (the player loop, input, GUI actions), the only names here that Unity has not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class DrawCall {
		public Mesh mesh;
		public Matrix4x4 matrix;
		public Material material;
		public int pass;
		public int submesh;
		public Camera camera;
		public Rect cameraRect;
	}

	public static class Host {
		internal static List<GameObject> s_Objects = new List<GameObject>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<KeyValuePair<float, Object>> s_LateDestroys = new List<KeyValuePair<float, Object>>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		internal static HashSet<string> s_Held = new HashSet<string>();
		internal static HashSet<string> s_PrevHeld = new HashSet<string>();
		internal static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		internal static string s_LevelToLoad;
		static List<GuiAction> s_GuiActions = new List<GuiAction>();
		static int s_SliderCount;

		// The length of one frame in real seconds; game time advances by it times Time.timeScale.
		public static float frameTime = 0.02f;
		public static List<DrawCall> drawCalls = new List<DrawCall>();
		public static List<string> guiTexts = new List<string>();
		public static string openedURL;
		public static bool quitRequested;

		// A fresh start: an empty scene, time at zero, no input, no prefs, default screen and hardware.
		public static void Reset() {
			foreach (GameObject go in s_Objects.ToArray()) go.DestroyTree();
			s_Objects.Clear();
			s_Coroutines.Clear();
			s_LateDestroys.Clear();
			s_Held.Clear();
			s_PrevHeld.Clear();
			s_Axes.Clear();
			s_GuiActions.Clear();
			s_LevelToLoad = null;
			drawCalls.Clear();
			guiTexts.Clear();
			openedURL = null;
			quitRequested = false;
			frameTime = 0.02f;
			Time.Reset();
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = string.Empty;
			Screen.width = 1024;
			Screen.height = 768;
			SystemInfo.Reset();
			QualitySettings.softVegetation = false;
			Camera.current = null;
			Physics.s_Ignored.Clear();
			Random.seed = 0;
		}

		// Marks a hierarchy as a prefab asset: out of the scene, never run; Instantiate brings clones into the scene.
		public static GameObject Prefab(GameObject root) {
			root.m_IsPrefab = true;
			return root;
		}

		public static void Press(string name) { s_Held.Add(name); }
		public static void Release(string name) { s_Held.Remove(name); }
		public static void SetAxis(string name, float value) { s_Axes[name] = value; }

		// GUI actions, taken by the matching control in the next OnGUI pass.
		class GuiAction { public char kind; public string match; public int nth; public int seen; public float value; }
		public static void ClickButton(string textOrStyle, int nth = 0) { s_GuiActions.Add(new GuiAction { kind = 'b', match = textOrStyle, nth = nth }); }
		public static void FlipToggle(string text, int nth = 0) { s_GuiActions.Add(new GuiAction { kind = 't', match = text, nth = nth }); }
		public static void PickTab(int tab) { s_GuiActions.Add(new GuiAction { kind = 'p', value = tab }); }
		public static void SetSlider(int nth, float value) { s_GuiActions.Add(new GuiAction { kind = 's', nth = nth, value = value }); }

		static GuiAction TakeAction(char kind, string text, string style) {
			if (kind == 's') s_SliderCount++;
			foreach (GuiAction a in s_GuiActions) {
				if (a.kind != kind) continue;
				if (kind == 's' ? s_SliderCount - 1 == a.nth : kind == 'p' || (a.match == text || (style != null && a.match == style)) && a.seen++ == a.nth) {
					s_GuiActions.Remove(a);
					return a;
				}
			}
			return null;
		}
		internal static bool GuiButton(string text, GUIStyle style) {
			guiTexts.Add(text);
			return TakeAction('b', text, style?.name) != null;
		}
		internal static bool GuiToggle(bool value, string text) {
			guiTexts.Add(text);
			return TakeAction('t', text, null) != null ? !value : value;
		}
		internal static int GuiToolbar(int selected, string[] texts) {
			guiTexts.AddRange(texts);
			GuiAction a = TakeAction('p', null, null);
			return a != null ? (int)a.value : selected;
		}
		internal static float GuiSlider(float value) {
			GuiAction a = TakeAction('s', null, null);
			return a != null ? a.value : value;
		}

		public static void Frames(int count) {
			for (int i = 0; i < count; i++) Frame();
		}

		public static void RunSeconds(float seconds) { Frames(Mathf.CeilToInt(seconds / frameTime)); }

		// One frame, in Unity's order: Awake/Main of new objects, fixed steps, Start, Update, coroutines, LateUpdate, OnGUI.
		public static void Frame() {
			drawCalls.Clear();
			Time.BeginFrame(frameTime);
			foreach (GameObject go in s_Objects.ToArray()) AwakeTree(go);
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f) {
				Time.BeginFixed();
				Send("FixedUpdate");
				// Coroutines waiting on WaitForFixedUpdate resume here, before the Rigidbody step,
				// whereas Unity resumes them after its physics update.
				Resume(true);
				foreach (Rigidbody body in Components<Rigidbody>()) body.Step(Time.fixedDeltaTime);
				Time.EndFixed();
			}
			// A behaviour awoken this frame gets no FixedUpdate until the next frame, since Send
			// skips behaviours not yet started and Start runs after the fixed steps; Unity calls
			// Start before the first FixedUpdate.
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.m_Started || !b.m_Awoken) continue;
				b.m_Started = true;
				Call(b, "Start", null);
			}
			Send("Update");
			Resume(false);
			Send("LateUpdate");
			guiTexts.Clear();
			s_SliderCount = 0;
			Send("OnGUI");
			s_GuiActions.Clear();
			foreach (KeyValuePair<float, Object> late in s_LateDestroys.ToArray()) {
				if (late.Key > Time.time) continue;
				s_LateDestroys.Remove(late);
				Object.DestroyImmediate(late.Value);
			}
			if (s_LevelToLoad != null) {
				s_LevelToLoad = null;
				foreach (GameObject go in s_Objects.ToArray())
					if (go.inScene && go.transform.parent == null && !go.m_KeepOnLoad) go.DestroyTree();
			}
			s_PrevHeld = new HashSet<string>(s_Held);
		}

		internal static void DestroyLater(Object obj, float t) { s_LateDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }

		// Awake, then Main (UnityScript's top-level code), for each behaviour of an active scene object that has not had it.
		internal static void AwakeTree(GameObject go) {
			if (!go.inScene || !go.active) return;
			foreach (Component c in go.m_Components.ToArray()) {
				if (!(c is MonoBehaviour b) || b.m_Awoken || b.m_Destroyed) continue;
				b.m_Awoken = true;
				Call(b, "Awake", null);
				Call(b, "Main", null);
			}
			foreach (Transform child in go.transform.m_Children.ToArray()) AwakeTree(child.gameObject);
		}

		static IEnumerable<T> Components<T>() where T : Component {
			foreach (GameObject go in s_Objects.ToArray()) {
				if (!go.active || !go.inScene) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (c is T t && !c.m_Destroyed) yield return t;
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			foreach (MonoBehaviour b in Components<MonoBehaviour>())
				if (b.enabled && b.gameObject.active && !b.m_Destroyed) yield return b;
		}

		static void Send(string message) {
			foreach (MonoBehaviour b in Behaviours())
				if (b.m_Started) Call(b, message, null);
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + "." + name;
			if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo method = null;
			for (Type t = type; t != null && method == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && (method == null || m.GetParameters().Length > 0)) method = m;
			s_Methods[key] = method;
			return method;
		}

		// Calls a message by name, with its argument when it takes one; one that returns IEnumerator runs as a coroutine.
		internal static void Call(MonoBehaviour b, string name, object value) {
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return;
			object result;
			try {
				// An exception thrown by a message is rethrown to the caller and ends the frame,
				// unlike Unity, which logs it and goes on with the other scripts.
				result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine) StartCoroutine(b, routine);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { m_Owner = owner, m_Routine = routine };
			Step(c);
			if (!c.m_Done) s_Coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c) {
			c.m_StepFrame = Time.frameCount;
			if (!c.m_Routine.MoveNext()) {
				c.m_Done = true;
				return;
			}
			c.m_Wait = c.m_Routine.Current;
			if (c.m_Wait is WaitForSeconds w) c.m_ResumeAt = Time.time + w.m_Seconds;
		}

		static bool Ready(Coroutine c, bool fixedStep) {
			if (fixedStep) return c.m_Wait is WaitForFixedUpdate;
			if (c.m_Wait is WaitForFixedUpdate || c.m_StepFrame == Time.frameCount) return false;
			if (c.m_Wait is WaitForSeconds) return Time.time >= c.m_ResumeAt;
			if (c.m_Wait is Coroutine other) return other.m_Done;
			if (c.m_Wait is WWW www) return www.Wait();
			return true;
		}

		static void Resume(bool fixedStep) {
			foreach (Coroutine c in s_Coroutines.ToArray()) {
				if (c.m_Done) continue;
				if (!c.m_Owner || !c.m_Owner.gameObject.inScene) {
					c.m_Done = true;
					continue;
				}
				// A coroutine whose object is inactive is only paused here and resumes when the
				// object is active again; Unity stops coroutines when their object is deactivated.
				if (c.m_Owner.gameObject.active && Ready(c, fixedStep)) Step(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}
	}
}
