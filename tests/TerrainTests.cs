/*
 * Checks a terrain renderer and its index generator by reading back what they draw. RenderAndCheck
 * renders one view into Host.drawCalls, rebuilds each drawn mesh as a patch with origin, side,
 * detail level, splat flag and rim edges, then asserts the rules for a view: some patches splat
 * and some not, none wholly behind the camera, splat only within splatDistance, neighbours
 * differing by at most one level and sharing their border edges. The render test compares two
 * camera placements and checks that reloading and cleanup give the same patches again. The index
 * test walks every edge mask of a strip 17 vertices wide.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngineInternal;
using Xunit;
using Edge = (float, float, float, float, float, float);

public class TerrainTests {
	// A drawn patch: its origin and side on the ground, its level, whether a splat material drew it, its seam edges.
	class Patch { public float x, z, side; public int level; public bool splat; public HashSet<Edge> rim; }

	static TerrainData Hill() {
		// 129 samples give 128 cells over 1000 units, 7.8125 each; the level arithmetic below
		// relies on this.
		var data = new TerrainData { heightmapResolution = 129, size = new Vector3(1000f, 200f, 1000f) };
		var h = new float[129, 129];
		for (int y = 0; y < 129; y++)
			for (int x = 0; x < 129; x++)
				h[y, x] = 0.6f * Mathf.Exp(-((x - 80f) * (x - 80f) + (y - 70f) * (y - 70f)) / 300f) + 0.2f * Mathf.PerlinNoise(x * 0.15f, y * 0.15f);
		// A bump peaking near sample (80, 70) plus noise gives the heights variety.
		data.SetHeights(0, 0, h);
		// Two splat layers let the splat materials be told apart from the base material.
		data.splatPrototypes = new[] { new SplatPrototype { texture = new Texture2D() }, new SplatPrototype { texture = new Texture2D() } };
		return data;
	}

	/// <summary>
	/// Ground distance from c to the nearest point of the square patch, 0 when c is inside it.
	/// </summary>
	static float Distance2D(Patch p, Vector3 c) {
		float dx = Mathf.Max(Mathf.Max(p.x - c.x, c.x - p.x - p.side), 0f), dz = Mathf.Max(Mathf.Max(p.z - c.z, c.z - p.z - p.side), 0f);
		return Mathf.Sqrt(dx * dx + dz * dz);
	}

	// Renders and checks what any view must show; returns the drawn patches.
	static List<Patch> RenderAndCheck(TerrainRenderer r, Camera cam, float splatDistance) {
		Host.drawCalls.Clear();
		r.Render(cam, null, new Light[0], false, 0, 20f, splatDistance);
		Material baseMaterial = r.GetSplatBaseMaterial(false);
		var patches = new List<Patch>();
		// Each mesh is one patch; all of its draw calls share one origin and one set of vertices.
		foreach (var group in Host.drawCalls.GroupBy(d => d.mesh)) {
			Assert.True(group.Key);
			Vector3 o = group.First().matrix.MultiplyPoint(Vector3.zero);
			Vector3[] v = group.Key.vertices;
			// Vertices start at the patch origin, so the last one's x is the side length.
			var p = new Patch { x = o.x, z = o.z, side = v[v.Length - 1].x, splat = group.All(d => d.material != baseMaterial) };
			// The first vertex gap divided by one cell gives 2 to the power of the level: a gap of
			// 31.25 is 4 cells, so level 2.
			p.level = Mathf.RoundToInt(Mathf.Log(v[1].x / (1000f / 128f), 2f));
			Assert.True(p.splat || group.All(d => d.material == baseMaterial));
			// The edges used by one triangle only: the patch's rim, in world units
			var count = new Dictionary<Edge, int>();
			int[] t = group.Key.triangles;
			for (int i = 0; i < t.Length; i++) {
				// Within each triangle the next corner is i+1, wrapping from the third corner back
				// to the first.
				Vector3 a = v[t[i]] + o, b = v[t[i % 3 == 2 ? i - 2 : i + 1]] + o;
				// Endpoints go in a fixed order so two triangles sharing an edge give the same
				// key.
				var e = a.x < b.x || a.x == b.x && a.z < b.z ? (a.x, a.y, a.z, b.x, b.y, b.z) : (b.x, b.y, b.z, a.x, a.y, a.z);
				count[e] = count.TryGetValue(e, out int n) ? n + 1 : 1;
			}
			p.rim = new HashSet<Edge>(count.Where(kv => kv.Value == 1).Select(kv => kv.Key));
			patches.Add(p);
		}
		Vector3 c = cam.transform.position, f = cam.transform.forward;
		Assert.NotEmpty(patches);
		Assert.Contains(patches, p => p.splat);
		Assert.Contains(patches, p => !p.splat);
		// At least one corner of each patch must lie ahead along the camera's forward, checked on
		// the ground plane.
		foreach (Patch p in patches) {
			// Nothing wholly behind the camera; splat only near it
			Assert.True(Mathf.Max(Vector3.Dot(new Vector3(p.x - c.x, 0, p.z - c.z), f), Vector3.Dot(new Vector3(p.x + p.side - c.x, 0, p.z + p.side - c.z), f),
				Vector3.Dot(new Vector3(p.x + p.side - c.x, 0, p.z - c.z), f), Vector3.Dot(new Vector3(p.x - c.x, 0, p.z + p.side - c.z), f)) > 0f);
			Assert.True(!p.splat || Distance2D(p, c) < splatDistance);
			foreach (Patch q in patches) {
				// Overlap lengths on x and z: a negative one means apart, and both zero means the
				// patches touch only at a corner; all of these are skipped.
				float ox = Mathf.Min(p.x + p.side, q.x + q.side) - Mathf.Max(p.x, q.x), oz = Mathf.Min(p.z + p.side, q.z + q.side) - Mathf.Max(p.z, q.z);
				if (p == q || ox < 0f || oz < 0f || ox == 0f && oz == 0f)
					continue;
				// Patches may meet only along a border, never overlap in area.
				Assert.True(ox == 0f || oz == 0f);
				Assert.InRange(p.level - q.level, -1, 1);
				// No crack: each rim edge of p that lies on q's border is one of q's rim edges too
				foreach (var e in p.rim) {
					// The rim edge's ground midpoint must lie on q's border, strictly between its
					// corners.
					Vector3 m = new Vector3(e.Item1 + e.Item4, 0f, e.Item3 + e.Item6) * 0.5f;
					bool onQ = (Mathf.Approximately(m.x, q.x) || Mathf.Approximately(m.x, q.x + q.side)) && m.z > q.z && m.z < q.z + q.side
						|| (Mathf.Approximately(m.z, q.z) || Mathf.Approximately(m.z, q.z + q.side)) && m.x > q.x && m.x < q.x + q.side;
					Assert.True(!onQ || q.rim.Contains(e));
				}
			}
		}
		// Finer near the camera than far from it
		Patch near = patches.OrderBy(p => Distance2D(p, c)).First(), far = patches.OrderBy(p => Distance2D(p, c)).Last();
		// The nearest patch must be at level 0 and the farthest at level 2 or more.
		Assert.Equal(0, near.level);
		Assert.True(far.level >= 2);
		return patches;
	}

	[Fact]
	public void RenderPicksLevelsByDistanceAndStitchesThem() {
		Host.Reset();
		var cam = new GameObject("Camera", typeof(Camera)).camera;
		cam.transform.position = new Vector3(400f, 60f, 100f);
		cam.transform.rotation = Quaternion.Euler(10f, 20f, 0f);
		var r = new TerrainRenderer(Hill());
		// Lists each patch's origin and level, sorted so draw order does not matter.
		string Key(List<Patch> ps) => string.Join(";", ps.Select(p => p.x + "," + p.z + "," + p.level).OrderBy(s => s));

		string first = Key(RenderAndCheck(r, cam, 300f));
		cam.transform.position = new Vector3(900f, 80f, 900f);
		cam.transform.rotation = Quaternion.Euler(10f, 225f, 0f);
		string moved = Key(RenderAndCheck(r, cam, 300f));
		Assert.NotEqual(first, moved);

		r.ReloadAll();
		// Reloading and cleanup must give the same patches for the same view.
		Assert.Equal(moved, Key(RenderAndCheck(r, cam, 300f)));
		r.Cleanup();
		Assert.Equal(moved, Key(RenderAndCheck(r, cam, 300f)));
	}

	[Fact]
	public void IndexStripsCoverThePatchAndSkipOddVerticesOnCoarseEdges() {
		Host.Reset();
		var generator = new TerrainIndexGenerator(17);
		for (int mask = 0; mask < 16; mask++) {
			int[] t = generator.GetIndexStrip(mask);
			// Each mask returns the same cached array.
			Assert.Same(t, generator.GetIndexStrip(mask));
			float area = 0f;
			for (int i = 0; i < t.Length; i += 3) {
				int ax = t[i] % 17, az = t[i] / 17, bx = t[i + 1] % 17, bz = t[i + 1] / 17, cx = t[i + 2] % 17, cz = t[i + 2] / 17;
				float cross = (bx - ax) * (cz - az) - (bz - az) * (cx - ax);
				// A negative cross product in index space means every triangle keeps one winding.
				Assert.True(cross < 0f);
				area -= cross * 0.5f;
			}
			// The triangle areas must add up to the 16 by 16 cells of the patch.
			Assert.Equal(256f, area);
			// Left, right, up, down: the edge's vertices are all used when the bit is set, only the even ones when clear
			for (int side = 0; side < 4; side++) {
				for (int k = 0; k < 17; k++) {
					// Index is z*17 + x: side 0 is x = 0, side 1 is x = 16, side 2 is z = 16 and
					// side 3 is z = 0.
					int vertex = side == 0 ? k * 17 : side == 1 ? k * 17 + 16 : side == 2 ? 16 * 17 + k : k;
					Assert.Equal((mask & (1 << side)) != 0 || k % 2 == 0, t.Contains(vertex));
				}
			}
		}
	}
}
