// The start program: does Unity's part for the game's first scene, the title, and a terrain with trees, and prints
// what each step gave.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngineInternal;

static class Program {
	static void Main() {
		Host.Reset();

		// The first scene: GameManager and its music source, with the four tracks.
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
		manager.audioclip = music.transform;
		// Each track lasts 180 seconds of game time; after that the AudioSource here reports that
		// it has stopped, unless it loops.
		manager.Track1 = new AudioClip { name = "Track #1", length = 180 };
		manager.Track2 = new AudioClip { name = "Track #2", length = 180 };
		manager.Track3 = new AudioClip { name = "Track #3", length = 180 };
		manager.Track4 = new AudioClip { name = "Track #4", length = 180 };
		RunUntil(() => Application.loadedLevelName == "_Title");
		Console.WriteLine("Level loaded: " + Application.loadedLevelName);
		Console.WriteLine("Music playing: " + music.isPlaying + " (" + music.clip.name + ", volume " + music.volume + ")");

		// The title: its version notice asks the studio's server, then a click on its Start button.
		GUIText notice = new GameObject("Version").AddComponent<GUIText>();
		notice.gameObject.AddComponent<LoadWebsiteLogin>();
		Start_Button start = new GameObject("Start_Button").AddComponent<Start_Button>();
		Host.Frames(2);
		Console.WriteLine("Version notice: " + (notice.text == string.Empty ? "(none)" : notice.text));
		// The click reaches the button as an OnMouseUp message.
		start.SendMessage("OnMouseUp");
		RunUntil(() => Application.loadedLevelName != "_Title");
		Console.WriteLine("Level loaded: " + Application.loadedLevelName + " (game mode " + GameManager.gameMode + ")");

		// A small terrain with a hill and trees, rendered from a camera at its edge looking across it.
		TerrainData data = Terrain();
		// The camera stands at x 256, 60 units up, at the z 10 edge, turned 10 degrees down to
		// look along +z across the hill.
		Camera camera = new GameObject("Main Camera", typeof(Camera)).camera;
		camera.transform.position = new Vector3(256, 60, 10);
		camera.transform.rotation = Quaternion.Euler(10, 0, 0);
		var terrain = new TerrainRenderer(data);
		Host.drawCalls.Clear();
		terrain.Render(camera, null, new Light[0], false, 0, 5, 150);
		// A mesh drawn in more than one call counts once as a patch; its triangles are its index
		// count divided by three.
		List<Mesh> patches = Host.drawCalls.Select(d => d.mesh).Distinct().ToList();
		Console.WriteLine("Terrain patches drawn: " + patches.Count + " (" + patches.Sum(m => m.triangles.Length / 3) + " triangles)");

		var trees = new TreeRenderer(new TreeDatabase(data));
		Camera.SetupCurrent(camera);
		Host.drawCalls.Clear();
		trees.Render(camera, new Light[0], 60, 400, 20, 50, false);
		// Calls made for other cameras are left out of the tree count.
		List<DrawCall> drawn = Host.drawCalls.Where(d => d.camera == camera).ToList();
		int meshTrees = drawn.Count(d => d.mesh.name == "Tree");
		// Meshes other than the tree are counted as billboards of four vertices each, so a mesh of
		// 40 vertices gives 10.
		int billboards = drawn.Where(d => d.mesh.name != "Tree").Sum(d => d.mesh.vertices.Length / 4);
		Console.WriteLine("Trees drawn: " + meshTrees + " as meshes, " + billboards + " as billboards, of " + data.treeInstances.Length);
	}

	/// <summary>
	/// Steps at most 500 frames and stops once done holds. It does not say which happened, so the
	/// printed level name shows whether the load came.
	/// </summary>
	static void RunUntil(Func<bool> done) {
		for (int i = 0; i < 500 && !done(); i++) Host.Frame();
	}

	static TerrainData Terrain() {
		// With 129 samples across 512 units, the samples lie 4 units apart; heights run from 0 to
		// 80.
		var data = new TerrainData { heightmapResolution = 129, size = new Vector3(512, 80, 512) };
		var heights = new float[129, 129];
		for (int y = 0; y < 129; y++)
			for (int x = 0; x < 129; x++)
				heights[y, x] = 0.5f * Mathf.Exp(-((x - 64f) * (x - 64f) + (y - 80f) * (y - 80f)) / 400f);
		data.SetHeights(0, 0, heights);
		data.splatPrototypes = new[] { new SplatPrototype { texture = new Texture2D(256, 256) } };

		GameObject tree = Host.Prefab(new GameObject("Tree", typeof(MeshFilter), typeof(MeshRenderer)));
		// Two corner vertices give the tree mesh an extent of 4 by 10 by 4.
		tree.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = "Tree", vertices = new[] { new Vector3(-2, 0, -2), new Vector3(2, 10, 2) } };
		Shader shader = Shader.Find("Nature/Soft Occlusion Leaves");
		shader.tags["TerrainCustomLit"] = "Hidden/TerrainEngine/Soft Occlusion Leaves rendertex";
		shader.tags["BillboardShader"] = "Hidden/TerrainEngine/Soft Occlusion Leaves billboard";
		tree.renderer.sharedMaterials = new[] { new Material(shader) };
		data.treePrototypes = new[] { new TreePrototype { prefab = tree, bendFactor = 1 } };

		var instances = new List<TreeInstance>();
		// Seed 1 places the same 400 trees on every run.
		var random = new System.Random(1);
		for (int i = 0; i < 400; i++) {
			// Positions are fractions from 0 to 1 of the terrain, and scales of 1 keep the
			// prototype's size.
			var instance = new TreeInstance { position = new Vector3((float)random.NextDouble(), 0, (float)random.NextDouble()), widthScale = 1, heightScale = 1, color = Color.white, lightmapColor = Color.white };
			// The world height under the point is divided by size.y, so y is a fraction as well.
			instance.position.y = data.GetInterpolatedHeight(instance.position.x, instance.position.z) / data.size.y;
			instances.Add(instance);
		}
		data.treeInstances = instances.ToArray();
		return data;
	}
}
