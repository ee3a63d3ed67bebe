// Stands in for Unity: cameras, renderers, lights, GUI elements, particles, audio, animation and physics components.
using System.Collections.Generic;

namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
	public enum LightShadows { None, Hard, Soft }
	public enum LightRenderMode { Auto, ForcePixel, ForceVertex }

	public class Camera : Behaviour {
		float m_Aspect = -1f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor;
		public float depth;
		public RenderTexture targetTexture;

		public static Camera current;

		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float aspect {
			get { return m_Aspect > 0f ? m_Aspect : pixelRect.width / pixelRect.height; }
			set { m_Aspect = value; }
		}
		public Rect pixelRect {
			get {
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}

		public static Camera main {
			get {
				foreach (GameObject go in Host.s_Objects)
					if (go.active && go.inScene && go.tag == "MainCamera" && go.camera != null) return go.camera;
				return null;
			}
		}

		public static void SetupCurrent(Camera camera) { current = camera; }
		/// <summary>
		/// Render draws nothing here and leaves current set afterwards; in Unity, Render draws the
		/// view, and current is the camera only while it renders.
		/// </summary>
		public void Render() { RenderDontRestore(); }
		public void RenderDontRestore() {
			current = this;
			if (targetTexture != null) targetTexture.Create();
		}
	}

	public class Renderer : Component {
		Material[] m_Materials = new Material[1];
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;

		/// <summary>
		/// material returns the shared material itself, and materials returns the shared array;
		/// Unity's getters first make copies for this renderer.
		/// </summary>
		public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { sharedMaterial = value; } }
		public Material sharedMaterial {
			get { return material; }
			set {
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}
		public Material[] materials { get { return m_Materials; } set { m_Materials = value; } }
		public Material[] sharedMaterials { get { return m_Materials; } set { m_Materials = value; } }
	}

	public class MeshRenderer : Renderer {}

	public class Light : Behaviour {
		public LightShadows shadows;
		public LightRenderMode renderMode;
		public Color color = Color.white;
	}

	public class GUIText : Behaviour {
		Material m_Material;
		public string text = string.Empty;
		public Material material {
			get { return m_Material ?? (m_Material = new Material((Shader)null)); }
			set { m_Material = value; }
		}
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUISkin : Object {}

	public class MovieTexture : Texture {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component {
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public Vector3 localVelocity;
	}

	public class AudioClip : Object {
		public float length;
	}

	// Plays in game time: isPlaying until the clip's length has passed.
	public class AudioSource : Behaviour {
		bool m_Playing;
		float m_Start;
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.time - m_Start < clip.length); } }
		public void Play() {
			m_Playing = true;
			m_Start = Time.time;
		}
		public void Stop() { m_Playing = false; }
	}

	public class AnimationClip : Object {
		public float length;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		AnimationClip m_Playing;
		float m_Start;
		public AnimationClip clip;

		public void AddClip(AnimationClip clip, string newName) { m_Clips[newName] = clip; }
		public bool Play() { return Play(clip); }
		public bool Play(string animation) { return m_Clips.TryGetValue(animation, out AnimationClip c) && Play(c); }
		bool Play(AnimationClip c) {
			if (c == null) return false;
			m_Playing = c;
			m_Start = Time.time;
			return true;
		}
		public void Stop() { m_Playing = null; }
		public bool isPlaying { get { return m_Playing != null && Time.time - m_Start < m_Playing.length; } }
		public bool IsPlaying(string name) { return isPlaying && m_Clips.TryGetValue(name, out AnimationClip c) && c == m_Playing; }
	}

	// Forces and torques change the velocities at the next fixed step (divided by the mass); then gravity, the angular drag and the move.
	public class Rigidbody : Component {
		Vector3 m_Force;
		Vector3 m_Torque;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public float mass = 1f;
		public float angularDrag = 0.05f;
		public bool useGravity = true;

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 force) { m_Force += force; }
		public void AddRelativeTorque(Vector3 torque) { m_Torque += transform.TransformDirection(torque); }
		public void AddForceAtPosition(Vector3 force, Vector3 position) {
			m_Force += force;
			m_Torque += Vector3.Cross(position - worldCenterOfMass, force);
		}
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass); }

		public void Sleep() { velocity = angularVelocity = m_Force = m_Torque = Vector3.zero; }

		internal void Step(float dt) {
			velocity += m_Force / mass * dt;
			// Torque is divided by the mass here; Unity uses the body's inertia tensor.
			angularVelocity += m_Torque / mass * dt;
			if (useGravity) velocity += Physics.gravity * dt;
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			Vector3 center = worldCenterOfMass;
			if (angularVelocity.sqrMagnitude > 0f) {
				Quaternion turn = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized);
				transform.rotation = turn * transform.rotation;
				transform.position = center + turn * (transform.position - center);
			}
			transform.position += velocity * dt;
			m_Force = m_Torque = Vector3.zero;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Here a collider other than a BoxCollider has a zero-size box at its position, so rays
		/// hardly ever meet it; in Unity, bounds covers the collider's shape.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null) return t.rigidbody;
				return null;
			}
		}
	}

	// Its world bounds hold the box as the transform turns and scales it.
	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public class Collision {
		public Collider collider;
		public Collision(Collider other) { collider = other; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	// Rays meet the world bounds of enabled, non-trigger colliders; a collider that holds the ray's origin is passed over.
	public static class Physics {
		internal static List<KeyValuePair<Collider, Collider>> s_Ignored = new List<KeyValuePair<Collider, Collider>>();
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return Raycast(origin, direction, out RaycastHit hit, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, -5); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit { distance = Mathf.Infinity };
			var ray = new Ray(origin, direction);
			foreach (GameObject go in Host.s_Objects) {
				if (!go.active || !go.inScene || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.m_Components) {
					if (!(c is Collider col) || !col.enabled || col.isTrigger) continue;
					Bounds b = col.bounds;
					if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > distance || d >= hitInfo.distance) continue;
					Vector3 p = ray.GetPoint(d);
					Vector3 n = Vector3.zero;
					float best = Mathf.Infinity;
					for (int i = 0; i < 3; i++) {
						float toMin = Mathf.Abs(p[i] - b.min[i]), toMax = Mathf.Abs(p[i] - b.max[i]);
						if (toMin < best) { best = toMin; n = Vector3.zero; n[i] = -1f; }
						if (toMax < best) { best = toMax; n = Vector3.zero; n[i] = 1f; }
					}
					hitInfo = new RaycastHit { point = p, normal = n, distance = d, collider = col };
				}
			}
			return hitInfo.collider != null;
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { s_Ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2)); }
		public static bool GetIgnoreCollision(Collider collider1, Collider collider2) {
			return s_Ignored.Exists(p => p.Key == collider1 && p.Value == collider2 || p.Key == collider2 && p.Value == collider1);
		}
	}
}
