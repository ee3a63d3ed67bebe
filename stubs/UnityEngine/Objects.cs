// Stands in for Unity: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity's core object model. Destroyed objects compare equal to null. Each GameObject
	/// owns a component list that starts with its Transform. Transforms form a parent and child
	/// tree and compute world position and rotation by walking up to the root. Instantiate copies a
	/// whole GameObject tree, remaps object references in the copied components to their copies,
	/// and hands the clone to Host to be awoken. Finding objects, sending messages and running
	/// coroutines go through Host's shared object list and calls.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object {
		string m_Name = string.Empty;
		internal bool m_Destroyed;
		public HideFlags hideFlags;

		public virtual string name {
			get { return m_Name; }
			set { m_Name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		protected virtual Object Clone() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) {
			Transform t = original is GameObject go ? go.transform : (original as Component)?.transform;
			return t == null ? Instantiate(original, Vector3.zero, Quaternion.identity) : Instantiate(original, t.position, t.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original is GameObject g ? g : (original as Component)?.gameObject;
			if (source == null) {
				Object copy = original.Clone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = GameObject.CloneTree(source, map);
			foreach (Object o in map.Values) {
				if (o is Component c && !(c is Transform)) RemapFields(c, map);
			}
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Host.AwakeTree(clone);
			return original is GameObject ? clone : map[original];
		}

		static void RemapFields(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
					else if (v is Object[] arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType())) {
						var copy = (Object[])arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy[i] != null && map.TryGetValue(copy[i], out Object e)) copy[i] = e;
						f.SetValue(c, copy);
					}
				}
			}
		}

		/// <summary>
		/// Destroy here destroys at once through DestroyImmediate, unlike Unity, which waits until
		/// the end of the current frame, so the object already compares equal to null on the next
		/// line.
		/// </summary>
		public static void Destroy(Object obj) { DestroyImmediate(obj); }
		public static void Destroy(Object obj, float t) { Host.DestroyLater(obj, t); }

		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) {
				// A Transform is removed like any other component here, unlike Unity, which
				// refuses to destroy a Transform and reports an error.
				c.gameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else obj.m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is GameObject g ? g : (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> m_Components = new List<Component>();
		internal bool m_KeepOnLoad;
		internal bool m_IsPrefab;
		Transform m_Transform;

		public bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name, params Type[] components) {
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Host.s_Objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name);
			go.active = source.active;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.m_Components) {
				if (c is Transform) continue;
				Component copy = c.CloneComponent();
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_Children.ToArray()) {
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParentLocal(go.transform);
			}
			return go;
		}

		internal void DestroyTree() {
			foreach (Transform child in transform.m_Children.ToArray()) child.gameObject.DestroyTree();
			transform.SetParentLocal(null);
			foreach (Component c in m_Components) c.m_Destroyed = true;
			m_Destroyed = true;
			Host.s_Objects.Remove(this);
		}

		internal bool inScene { get { return !m_Destroyed && !transform.root.gameObject.m_IsPrefab; } }

		public Transform transform { get { return m_Transform; } }

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform child in transform.m_Children) child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>
		/// The new component's Awake is never run here, unlike Unity, which calls Awake at once on
		/// a MonoBehaviour added to an active GameObject.
		/// </summary>
		public Component AddComponent(Type componentType) {
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public static GameObject Find(string name) {
			foreach (GameObject go in Host.s_Objects)
				if (go.active && go.inScene && go.name == name) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Host.s_Objects.FindAll(go => go.active && go.inScene && go.tag == tag).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) {
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour b && !b.m_Destroyed) Host.Call(b, methodName, value);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null); }
		public void BroadcastMessage(string methodName, object value) {
			if (!active) return;
			SendMessage(methodName, value);
			foreach (Transform child in transform.m_Children.ToArray()) child.gameObject.BroadcastMessage(methodName, value);
		}
	}

	public class Component : Object {
		internal GameObject m_GameObject;

		internal virtual Component CloneComponent() { return (Component)MemberwiseClone(); }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name {
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}
		public string tag {
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }

		public Camera camera { get { return m_GameObject.camera; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public Light light { get { return m_GameObject.light; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public GUIText guiText { get { return m_GameObject.guiText; } }
		public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
		public Animation animation { get { return m_GameObject.animation; } }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName, null); }
		public void BroadcastMessage(string methodName, object value) { m_GameObject.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool m_Awoken;
		internal bool m_Started;

		internal override Component CloneComponent() {
			var b = (MonoBehaviour)base.CloneComponent();
			b.m_Awoken = b.m_Started = false;
			return b;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) {
			return Host.StartCoroutine(this, (IEnumerator)Host.FindMethod(GetType(), methodName).Invoke(this, null));
		}
	}

	public class YieldInstruction {}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal float m_ResumeAt;
		internal int m_StepFrame;
		internal bool m_Done;
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction {}

	public class Transform : Component, IEnumerable {
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;
		Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();

		internal Transform() {}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = Normalized(value); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position {
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		static Quaternion Normalized(Quaternion q) {
			float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n > 0f ? new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n) : Quaternion.identity;
		}

		public Vector3 lossyScale {
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(v.x / m_LocalScale.x, v.y / m_LocalScale.y, v.z / m_LocalScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Rotate(Vector3 eulerAngles) { localRotation = m_LocalRotation * Quaternion.Euler(eulerAngles); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
		}

		public Transform parent {
			get { return m_Parent; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal(Transform newParent) {
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null) newParent.m_Children.Add(this);
		}

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.m_Children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
	}
}
