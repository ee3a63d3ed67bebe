// Stands in for Unity: Bounds, Ray, Plane and GeometryUtility (frustum planes and box culling).
using System;

namespace UnityEngine {
	public struct Bounds {
		Vector3 c, e;

		public Bounds(Vector3 center, Vector3 size) {
			c = center;
			e = size * 0.5f;
		}

		public Vector3 center { get { return c; } set { c = value; } }
		public Vector3 extents { get { return e; } set { e = value; } }
		public Vector3 size { get { return e * 2f; } set { e = value * 0.5f; } }
		public Vector3 min { get { return c - e; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return c + e; } set { SetMinMax(min, value); } }

		void SetMinMax(Vector3 lo, Vector3 hi) {
			e = (hi - lo) * 0.5f;
			c = lo + e;
		}

		public void Encapsulate(Vector3 point) {
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds) {
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		public bool Contains(Vector3 p) {
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		// Squared distance from the point to the box, 0 inside.
		public float SqrDistance(Vector3 point) {
			float sum = 0f;
			for (int i = 0; i < 3; i++) {
				float d = Math.Abs(point[i] - c[i]) - e[i];
				if (d > 0f) sum += d * d;
			}
			return sum;
		}

		// Slab method; distance is where the ray enters the box (0 when it starts inside).
		public bool IntersectRay(Ray ray, out float distance) {
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			distance = 0f;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-12f) {
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				if (near > far) return false;
			}
			if (far < 0f) return false;
			distance = Math.Max(near, 0f);
			return true;
		}
	}

	public struct Ray {
		Vector3 d;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			d = direction.normalized;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }

		public Vector3 GetPoint(float distance) {
			return origin + d * distance;
		}
	}

	// Points p with Dot(normal, p) + distance == 0; the normal's side is positive.
	public struct Plane {
		public Vector3 normal { get; set; }
		public float distance { get; set; }

		public Plane(Vector3 inNormal, Vector3 inPoint) {
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public Plane(Vector3 inNormal, float d) {
			normal = inNormal.normalized;
			distance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c) : this(Vector3.Cross(b - a, c - a), a) {
		}

		public bool GetSide(Vector3 point) {
			return Vector3.Dot(normal, point) + distance > 0f;
		}
	}

	public static class GeometryUtility {
		// Left, right, bottom, top, near, far; normals point into the frustum.
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			Transform t = camera.transform;
			Vector3 p = t.position;
			Quaternion q = t.rotation;
			Vector3 f = q * Vector3.forward, u = q * Vector3.up, r = q * Vector3.right;
			Plane[] planes = new Plane[6];
			if (camera.orthographic) {
				float h = camera.orthographicSize, w = h * camera.aspect;
				planes[0] = new Plane(r, p - r * w);
				planes[1] = new Plane(-r, p + r * w);
				planes[2] = new Plane(u, p - u * h);
				planes[3] = new Plane(-u, p + u * h);
			} else {
				float tv = Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), th = tv * camera.aspect;
				planes[0] = new Plane(r + f * th, p);
				planes[1] = new Plane(-r + f * th, p);
				planes[2] = new Plane(u + f * tv, p);
				planes[3] = new Plane(-u + f * tv, p);
			}
			planes[4] = new Plane(f, p + f * camera.nearClipPlane);
			planes[5] = new Plane(-f, p + f * camera.farClipPlane);
			return planes;
		}

		// False when the box lies wholly on the negative side of some plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) {
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (Plane pl in planes) {
				Vector3 n = pl.normal;
				float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
				if (Vector3.Dot(n, c) + pl.distance + reach < 0f) return false;
			}
			return true;
		}
	}
}
