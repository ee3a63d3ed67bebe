using UnityEngine;

namespace UnityEngineInternal
{
internal partial class TreeRenderer
{
	// One quad per tree, vertices 4i to 4i+3: all four at the tree's foot, uv2 holding each corner's offset along the
	// camera's right and up (which the billboard shader takes from UpdateShader), uv the prototype's imposter area.
	// Close billboards, the trees past maximumMeshTrees among them, are drawn whole.
	void GenerateBillboardMesh (Mesh mesh, TreeInstance[] instances, bool closeup)
	{
		Vector3[] vertices = new Vector3[instances.Length * 4];
		Vector2[] uv = new Vector2[instances.Length * 4];
		Vector2[] offsets = new Vector2[instances.Length * 4];
		Color[] colors = new Color[instances.Length * 4];
		int[] triangles = new int[instances.Length * 6];

		for (int i=0;i<instances.Length;i++)
		{
			TreeInstance instance = instances[i];
			TreeDatabase.Prototype proto = m_Database.prototypes[instance.prototypeIndex];
			Rect area = m_ImposterRenderTexture.GetArea (instance.prototypeIndex);
			Vector3 position = GetPosition (instance);
			float halfWidth = proto.treeWidth * instance.widthScale * 0.5f;
			float height = proto.treeHeight * instance.heightScale;

			Color color = instance.color;
			if (m_UseLightmap)
				color = color * instance.lightmapColor;

			for (int corner=0;corner<4;corner++)
			{
				// Bit 0 picks the side and bit 1 the top: corner 0 is bottom-left, 1 bottom-right,
				// 2 top-left, 3 top-right.
				int side = corner & 1, top = corner >> 1;
				vertices[i * 4 + corner] = position;
				// A tree width of 2 at widthScale 1 gives x offsets of -1 and +1; the bottom
				// corners have a y offset of 0.
				offsets[i * 4 + corner] = new Vector2 ((side * 2 - 1) * halfWidth, top * height);
				uv[i * 4 + corner] = new Vector2 (area.x + side * area.width, area.y + top * area.height);
				colors[i * 4 + corner] = color;
			}

			// Triangles (0, 1, 2) and (2, 1, 3) split the quad along its diagonal from corner 1 to
			// corner 2.
			triangles[i * 6 + 0] = i * 4 + 0; triangles[i * 6 + 1] = i * 4 + 1; triangles[i * 6 + 2] = i * 4 + 2;
			triangles[i * 6 + 3] = i * 4 + 2; triangles[i * 6 + 4] = i * 4 + 1; triangles[i * 6 + 5] = i * 4 + 3;
		}

		// Cleared first, because assigning fewer vertices than the old triangles index would fail
		// in Unity.
		mesh.Clear ();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.uv2 = offsets;
		mesh.colors = colors;
		mesh.triangles = triangles;
	}
}
}
