// Stands in for Unity: TerrainData (computed from its heightmap), TreeInstance, TreePrototype and SplatPrototype.
using System;

namespace UnityEngine {
	public class TerrainData : Object {
		const int kPatchSize = 17;

		int m_Resolution = 33;
		float[,] m_Heights = new float[33, 33];
		Vector3 m_Size = new Vector3(1000f, 100f, 1000f);
		TreeInstance[] m_TreeInstances = new TreeInstance[0];
		Texture2D[] m_Alphamaps = new Texture2D[0];

		public TreePrototype[] treePrototypes = new TreePrototype[0];
		public SplatPrototype[] splatPrototypes = new SplatPrototype[0];

		// 2^n+1 samples a side, at least one patch; setting it clears the heights.
		public int heightmapResolution {
			get { return m_Resolution; }
			set {
				m_Resolution = Mathf.NextPowerOfTwo(Mathf.Max(value - 1, kPatchSize - 1)) + 1;
				m_Heights = new float[m_Resolution, m_Resolution];
			}
		}

		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		public Vector3 heightmapScale {
			get { return new Vector3(m_Size.x / (m_Resolution - 1), m_Size.y, m_Size.z / (m_Resolution - 1)); }
		}

		public int heightmapPatchSize { get { return kPatchSize; } }

		// The coarsest level has one patch over the whole heightmap.
		public int mipLevels {
			get {
				int levels = 0;
				while ((kPatchSize - 1) << levels < m_Resolution - 1) levels++;
				return levels;
			}
		}

		public int GetTotalPatchCount() {
			int count = 0;
			for (int level = 0; level <= mipLevels; level++) {
				int side = 1 << (mipLevels - level);
				count += side * side;
			}
			return count;
		}

		// Normalized heights (0..1 of size.y), indexed [y, x].
		public void SetHeights(int xBase, int yBase, float[,] heights) {
			for (int y = 0; y < heights.GetLength(0); y++)
				for (int x = 0; x < heights.GetLength(1); x++)
					m_Heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
		}

		float Sample(int x, int y) {
			return m_Heights[Mathf.Clamp(y, 0, m_Resolution - 1), Mathf.Clamp(x, 0, m_Resolution - 1)];
		}

		// x and y normalized over the terrain; bilinear between the samples.
		public float GetInterpolatedHeight(float x, float y) {
			float fx = Mathf.Clamp01(x) * (m_Resolution - 1), fy = Mathf.Clamp01(y) * (m_Resolution - 1);
			int ix = Mathf.Min((int)fx, m_Resolution - 2), iy = Mathf.Min((int)fy, m_Resolution - 2);
			fx -= ix;
			fy -= iy;
			float bottom = Mathf.Lerp(Sample(ix, iy), Sample(ix + 1, iy), fx);
			float top = Mathf.Lerp(Sample(ix, iy + 1), Sample(ix + 1, iy + 1), fx);
			return Mathf.Lerp(bottom, top, fy) * m_Size.y;
		}

		// The box around all heightmap samples under the patch, in terrain-local units.
		public Bounds GetBounds(int x, int y, int level) {
			int span = (kPatchSize - 1) << level, x0 = x * span, y0 = y * span;
			float lo = float.MaxValue, hi = float.MinValue;
			for (int j = y0; j <= y0 + span; j++) {
				for (int i = x0; i <= x0 + span; i++) {
					lo = Mathf.Min(lo, m_Heights[j, i]);
					hi = Mathf.Max(hi, m_Heights[j, i]);
				}
			}
			Vector3 scale = heightmapScale;
			Bounds bounds = new Bounds();
			bounds.min = new Vector3(x0 * scale.x, lo * m_Size.y, y0 * scale.z);
			bounds.max = new Vector3((x0 + span) * scale.x, hi * m_Size.y, (y0 + span) * scale.z);
			return bounds;
		}

		// How far, in world height, the patch's mesh at this level strays from the full heightmap; at least its children's error.
		public float GetMaximumHeightError(int x, int y, int level) {
			if (level == 0)
				return 0f;
			int step = 1 << level, span = (kPatchSize - 1) * step, x0 = x * span, y0 = y * span;
			float error = 0f;
			for (int j = 0; j <= span; j++) {
				for (int i = 0; i <= span; i++) {
					int ci = Mathf.Min(i / step, kPatchSize - 2), cj = Mathf.Min(j / step, kPatchSize - 2);
					float fx = (i - ci * step) / (float)step, fy = (j - cj * step) / (float)step;
					int sx = x0 + ci * step, sy = y0 + cj * step;
					float h00 = m_Heights[sy, sx], h10 = m_Heights[sy, sx + step], h01 = m_Heights[sy + step, sx], h11 = m_Heights[sy + step, sx + step];
					// The cell's two triangles share the diagonal from (1, 0) to (0, 1), as the index strips lay them.
					float h = fx + fy <= 1f ? h00 + fx * (h10 - h00) + fy * (h01 - h00) : h11 + (1f - fx) * (h01 - h11) + (1f - fy) * (h10 - h11);
					error = Mathf.Max(error, Mathf.Abs(h - m_Heights[y0 + j, x0 + i]) * m_Size.y);
				}
			}
			for (int c = 0; c < 4; c++)
				error = Mathf.Max(error, GetMaximumHeightError(x * 2 + c % 2, y * 2 + c / 2, level - 1));
			return error;
		}

		// The patch's vertices at the level's step, relative to the patch's origin; normals when lit; null indices keep the triangles.
		public void UpdatePatchMesh(Mesh mesh, int x, int y, int level, bool lit, int[] indices) {
			int step = 1 << level, x0 = x * (kPatchSize - 1) * step, y0 = y * (kPatchSize - 1) * step;
			Vector3 scale = heightmapScale;
			Vector3[] vertices = new Vector3[kPatchSize * kPatchSize];
			Vector3[] normals = new Vector3[lit ? vertices.Length : 0];
			Vector2[] uv = new Vector2[vertices.Length];
			for (int j = 0; j < kPatchSize; j++) {
				for (int i = 0; i < kPatchSize; i++) {
					int sx = x0 + i * step, sy = y0 + j * step, v = j * kPatchSize + i;
					vertices[v] = new Vector3(i * step * scale.x, m_Heights[sy, sx] * m_Size.y, j * step * scale.z);
					uv[v] = new Vector2(sx / (float)(m_Resolution - 1), sy / (float)(m_Resolution - 1));
					if (lit) {
						float dx = (Sample(sx + 1, sy) - Sample(sx - 1, sy)) * m_Size.y / (2f * scale.x);
						float dz = (Sample(sx, sy + 1) - Sample(sx, sy - 1)) * m_Size.y / (2f * scale.z);
						normals[v] = new Vector3(-dx, 1f, -dz).normalized;
					}
				}
			}
			if (indices != null)
				mesh.Clear();
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = uv;
			if (indices != null)
				mesh.triangles = indices;
		}

		public static void UpdatePatchIndicesFast(Mesh mesh, int[] indices) {
			mesh.triangles = indices;
		}

		public TreeInstance[] treeInstances {
			get { return (TreeInstance[])m_TreeInstances.Clone(); }
			set { m_TreeInstances = (TreeInstance[])value.Clone(); }
		}

		// The control textures: each weighs four splat layers.
		public Texture2D[] alphamapTextures {
			get {
				int count = (splatPrototypes.Length + 3) / 4;
				if (m_Alphamaps.Length != count) {
					m_Alphamaps = new Texture2D[count];
					for (int i = 0; i < count; i++)
						m_Alphamaps[i] = new Texture2D(m_Resolution - 1, m_Resolution - 1);
				}
				return (Texture2D[])m_Alphamaps.Clone();
			}
		}
	}

	public struct TreeInstance : IComparable {
		public Vector3 position;
		public float widthScale;
		public float heightScale;
		public Color color;
		public Color lightmapColor;
		public int prototypeIndex;
		public float temporaryDistance;

		public TreeInstance Clone() { return this; }

		// Farthest first.
		public int CompareTo(object other) {
			return ((TreeInstance)other).temporaryDistance.CompareTo(temporaryDistance);
		}
	}

	public class TreePrototype {
		public GameObject prefab;
		public float bendFactor;
	}

	public class SplatPrototype {
		public Texture2D texture;
		public Vector2 tileSize = new Vector2(15f, 15f);
		public Vector2 tileOffset = Vector2.zero;
	}
}
