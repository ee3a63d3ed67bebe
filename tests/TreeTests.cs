/*
 * Checks the terrain tree system. TreeDatabase loads prototypes and instances from TerrainData and
 * adds, places and removes trees. TreeRenderer draws near trees as meshes and farther ones as
 * billboards from an imposter render texture. TreeBinaryTreeBuilder splits trees into a
 * plane-divided tree, and SortUtility picks a sort direction toward the camera. Prototype, Tree,
 * Database and Grid build the shared scene, and every test begins with Host.Reset. Tree positions
 * are 0..1 terrain fractions, scaled by terrainData.size wherever world positions are compared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngineInternal;
using Xunit;

public class TreeTests {
	static TreePrototype Prototype(float height, float width) {
		var go = Host.Prefab(new GameObject("Tree", typeof(MeshFilter), typeof(MeshRenderer)));
		// Two vertices are enough for the mesh bounds to span width by height by width.
		go.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-width / 2, 0, -width / 2), new Vector3(width / 2, height, width / 2) } };
		Shader shader = Shader.Find("Nature/Soft Occlusion");
		// These tags name the lit and billboard shaders the database puts on each prototype's
		// materials, which the first test checks.
		shader.tags["TerrainCustomLit"] = "Lit Tree";
		shader.tags["BillboardShader"] = "Billboard Tree";
		go.renderer.sharedMaterials = new[] { new Material(shader) };
		return new TreePrototype { prefab = go, bendFactor = 1f };
	}

	static TreeInstance Tree(float x, float z, int prototype) {
		return new TreeInstance { position = new Vector3(x, 0, z), prototypeIndex = prototype, widthScale = 1, heightScale = 1, color = Color.white, lightmapColor = Color.white };
	}

	// A 1000 x 1000 terrain sloping up along x to 25 units, with a 10 x 2 and a 20 x 6 tree.
	static TreeDatabase Database(IEnumerable<TreeInstance> trees) {
		// Each height is x / 64 for x from 0 to 32, so 0 to 0.5 of the 50-unit height, rising to
		// 25 units.
		var data = new TerrainData { heightmapResolution = 33, size = new Vector3(1000, 50, 1000) };
		var h = new float[33, 33];
		for (int y = 0; y < 33; y++)
			for (int x = 0; x < 33; x++)
				h[y, x] = x / 64f;
		data.SetHeights(0, 0, h);
		data.treePrototypes = new[] { Prototype(10, 2), Prototype(20, 6) };
		data.treeInstances = trees.ToArray();
		return new TreeDatabase(data);
	}

	/// <summary>
	/// Builds 40 x 30 = 1200 trees at cell centres, with the two prototypes alternating like a
	/// chequerboard.
	/// </summary>
	static IEnumerable<TreeInstance> Grid() {
		for (int i = 0; i < 40; i++)
			for (int j = 0; j < 30; j++)
				yield return Tree((i + 0.5f) / 40, (j + 0.5f) / 30, (i + j) % 2);
	}

	[Fact]
	public void DatabaseAddsTreesOnTheGroundAndRemovesThemByRadius() {
		Host.Reset();
		// Two trees of different prototypes lie 0.01 apart, both inside a 0.05 radius of (0.2,
		// 0.2).
		TreeDatabase db = Database(new[] { Tree(0.2f, 0.2f, 0), Tree(0.21f, 0.2f, 1), Tree(0.5f, 0.5f, 0) });
		Assert.Equal("Lit Tree", db.prototypes[1].materials[0].shader.name);
		Assert.Equal("Billboard Tree", db.prototypes[1].imposterMaterials[0].shader.name);
		Assert.Equal(5.7f, db.GetPrototypeWidth(1), 4);

		// At x 0.3 the heightmap index is 0.3 × 32 = 9.6, so the height is 9.6 / 64 = 0.15, which
		// is 0.15 × 50 = 7.5 world units.
		db.AddTree(Tree(0.3f, 0.7f, 1));
		TreeInstance added = db.terrainData.treeInstances[3];
		Assert.Equal(0.15f, added.position.y, 4);
		Assert.True((db.GetPosition(added) - new Vector3(300, 7.5f, 700)).magnitude < 0.001f);

		// The last argument filters by prototype: 0 removes only the prototype-0 tree, -1 removes
		// any, and a third call finds nothing left. The survivors keep their order.
		Assert.Equal(1, db.RemoveTrees(new Vector2(0.2f, 0.2f), 0.05f, 0));
		Assert.Equal(1, db.RemoveTrees(new Vector2(0.2f, 0.2f), 0.05f, -1));
		Assert.Equal(0, db.RemoveTrees(new Vector2(0.2f, 0.2f), 0.05f, -1));
		Assert.Equal(new[] { 0.5f, 0.3f }, db.terrainData.treeInstances.Select(t => t.position.x));
	}

	[Fact]
	public void RendererDrawsNearTreesAsMeshesAndFarOnesAsBillboards() {
		Host.Reset();
		TreeDatabase db = Database(Grid());
		var r = new TreeRenderer(db);
		Camera cam = new GameObject("Camera", typeof(Camera)).camera;
		// The camera keeps its default rotation and so faces +z, which is why every drawn tree
		// must have z above 260.
		cam.transform.position = new Vector3(250, 20, 260);
		Camera.SetupCurrent(cam);
		Mesh[] protoMeshes = db.prototypes.Select(p => p.mesh).ToArray();
		float Distance(Vector3 p) => new Vector2(p.x - 250, p.z - 260).magnitude;

		// Mesh trees by position, close billboards' and batches' quads (their corners' first vertex, with the quad's uv and offsets)
		List<Vector3> Render(out List<Vector3> close, out List<Vector3> batched) {
			Host.drawCalls.Clear();
			// The checks treat these values as billboard start 100, tree distance 600, a 30-unit
			// cross-fade ending at 130, and at most 5 mesh trees.
			r.Render(cam, new Light[0], 100, 600, 30, 5, false);
			var mine = Host.drawCalls.Where(d => d.camera == cam).ToList();
			close = new List<Vector3>();
			batched = new List<Vector3>();
			foreach (DrawCall d in mine.Where(d => d.material.shader.name == "Hidden/TerrainEngine/BillboardTree")) {
				Vector3[] v = d.mesh.vertices;
				Vector2[] uv = d.mesh.uv, offset = d.mesh.uv2;
				for (int i = 0; i < v.Length; i += 4) {
					// Only the 20-unit prototype yields an offset y over 15, which selects
					// imposter area 1.
					Rect area = r.m_ImposterRenderTexture.GetArea(offset[i + 3].y > 15 ? 1 : 0);
					Assert.True(v[i] == v[i + 3] && uv[i] == new Vector2(area.x, area.y) && uv[i + 3] == new Vector2(area.xMax, area.yMax));
					Assert.Equal(1f, d.mesh.colors[i].a); // drawn whole
					(d.mesh.name == "tree billboard" ? batched : close).Add(v[i]);
				}
			}
			// A tree's position is its matrix origin. Distinct keeps a tree once when it is drawn
			// in several calls.
			var meshTrees = mine.Where(d => protoMeshes.Contains(d.mesh)).Select(d => d.matrix.MultiplyPoint(Vector3.zero)).Distinct().ToList();
			foreach (Vector3 p in meshTrees.Concat(close))
				Assert.True(p.z > 260 && Distance(p) < 600);
			Assert.All(batched, p => Assert.True(p.z > 260 && Distance(p) > 100));
			Assert.True(meshTrees.Count <= 5);
			Assert.All(close, p => Assert.DoesNotContain(p, meshTrees));
			return meshTrees;
		}

		List<Vector3> meshes = Render(out List<Vector3> close, out List<Vector3> batched);
		// The first render draws each prototype into its imposter area
		var imposters = Host.drawCalls.Where(d => d.camera != cam && d.camera.targetTexture == r.GetImposterRenderTexture()).ToList();
		for (int i = 0; i < 2; i++)
			Assert.Contains(imposters, d => d.mesh == protoMeshes[i] && d.cameraRect.Equals(r.m_ImposterRenderTexture.GetArea(i)));
		Assert.Equal(5, meshes.Count);
		Assert.NotEmpty(batched);
		// Past maximumMeshTrees, the farthest of the trees within the cross-fade end became billboards
		var demoted = close.Where(p => Distance(p) < 130).ToList();
		Assert.NotEmpty(demoted);
		Assert.True(meshes.Max(Distance) <= demoted.Min(Distance));
		Assert.Contains(close, p => Distance(p) > 130);

		// With the camera unchanged, the second render draws nothing into the imposter texture.
		Render(out close, out batched);
		Assert.DoesNotContain(Host.drawCalls, d => d.camera != cam);
		// Turning sideways only renders the imposters again, for the new angle
		cam.transform.eulerAngles = new Vector3(0, 20, 0);
		Host.drawCalls.Clear();
		r.Render(cam, new Light[0], 100, 600, 30, 5, false);
		Assert.Contains(Host.drawCalls, d => d.camera != cam);
		cam.transform.eulerAngles = Vector3.zero;

		// At (0.26, 0.29) the height is 0.26 × 32 / 64 × 50 = 6.5, giving world position (260,
		// 6.5, 290). InjectTree makes the tree drawable without a reload.
		db.AddTree(Tree(0.26f, 0.29f, 1));
		r.InjectTree(db.m_Instances.Last());
		Assert.Contains(Render(out close, out batched), p => (p - new Vector3(260, 6.5f, 290)).magnitude < 0.01f);

		// A 0.2 radius is 200 world units around (260, 360), which clears every tree near the
		// camera. After ReloadTrees there are no mesh trees and no billboards within 130.
		db.RemoveTrees(new Vector2(0.26f, 0.36f), 0.2f, -1);
		r.ReloadTrees();
		Assert.Empty(Render(out close, out batched));
		Assert.DoesNotContain(close, p => Distance(p) < 130);
	}

	[Fact]
	public void SplitPartsTreesByItsPlanesAndKeepsInseparableOnesTogether() {
		Host.Reset();
		// The fixed seed gives the same 200 trees on every run, all in z below 0.3. The 30 trees
		// stacked on one point cannot be told apart by any plane.
		var random = new System.Random(3);
		TreeInstance[] trees = Enumerable.Range(0, 200).Select(i => Tree((float)random.NextDouble(), (float)random.NextDouble() * 0.3f, i % 2))
			.Concat(Enumerable.Repeat(Tree(0.5f, 0.5f, 1), 30)).ToArray();
		TreeDatabase db = Database(trees);
		Vector3 size = db.terrainData.size;
		int biggest = 0;

		TreeInstance[] Check(TreeBinaryTree node) {
			TreeInstance[] all;
			if (node.left == null) {
				all = node.instances;
				Assert.Equal(all.Select(t => t.prototypeIndex).Distinct().OrderBy(p => p), node.usedPrototypes);
				// A leaf holds at most 16 trees, the limit passed to Build, unless all its trees
				// share one position.
				Assert.True(all.Length <= 16 || all.All(t => t.position == all[0].position));
				biggest = Mathf.Max(biggest, all.Length);
			} else {
				Assert.Null(node.instances);
				TreeInstance[] left = Check(node.left), right = Check(node.right);
				Assert.All(left, t => Assert.True(node.splittingPlane.GetSide(Vector3.Scale(t.position, size))));
				Assert.All(right, t => Assert.False(node.splittingPlane.GetSide(Vector3.Scale(t.position, size))));
				all = left.Concat(right).ToArray();
			}
			Assert.All(all, t => Assert.True(node.bounds.Contains(Vector3.Scale(t.position, size))));
			return all;
		}

		// All 230 trees reach exactly one leaf, and the largest leaf is the stack of 30.
		Assert.Equal(230, Check(TreeBinaryTreeBuilder.Build(trees, db.prototypes, size, 16)).Length);
		Assert.Equal(30, biggest);
	}

	[Fact]
	public void SortIndexPointsAtTheCameraOrIsNoneFromAbove() {
		Host.Reset();
		var bounds = new Bounds(new Vector3(100, 5, 100), new Vector3(50, 10, 50));
		// From high above the bounds, the index is 4.
		Assert.Equal(4, SortUtility.CalculateTargetSortIndex(bounds, new Vector3(110, 300, 90)));
		// SortBatch draws along the direction, so it must point to the camera for back to front
		foreach (Vector3 cam in new[] { new Vector3(400, 5, 120), new Vector3(-200, 50, 80), new Vector3(90, 5, 500), new Vector3(160, 5, -300) }) {
			Vector3 toCamera = (cam - bounds.center).normalized;
			// The chosen direction must lie within about 45 degrees of the direction to the
			// camera, since the cosine is over 0.7.
			Assert.True(Vector3.Dot(SortUtility.sortDirections[SortUtility.CalculateTargetSortIndex(bounds, cam)], toCamera) > 0.7f);
		}
	}
}
