/*
 * Draws terrain trees each frame at three levels of detail. Render turns the distance settings
 * into squared thresholds. RenderRecurse then walks the spatial tree and sorts it into three
 * groups: far leaves drawn as cached billboard batches, near single billboards, and full mesh
 * trees. The surplus above maximumMeshTrees is demoted to billboards. Render then refreshes the
 * imposter texture and draws batches, close billboards and mesh trees in that order. Each batch's
 * visible field is 0 when it has no mesh, 1 when drawn this frame and -1 when drawn last frame
 * only, so meshes of leaves that leave view get destroyed. InjectTree, RemoveTrees and ReloadTrees
 * grow or rebuild the tree after edits.
 */
using UnityEngine;
using System.Collections;


namespace UnityEngineInternal
{
internal partial class TreeRenderer
{
	public TreeRenderer (TreeDatabase database)
	{
		m_FullTrees = new ArrayList();
		m_RenderedBatches = new ArrayList();
		m_TreeBinaryTree = null;

		// Don't instantiate when there are no prototypes
		bool hasPrototypes = false;
		TreeDatabase.Prototype[] prototypes = database.prototypes;
		for (int i=0;i<prototypes.Length;i++)
			if (prototypes[i].materials != null)
				hasPrototypes = true;
		// With no prototype materials the constructor returns with m_Database and
		// m_ImposterRenderTexture null. Render then returns at once, and Cleanup skips the
		// texture.
		if (!hasPrototypes)
			return;

		m_Database = database;
		m_TerrainSize = database.terrainData.size;
		m_ImposterRenderTexture = new ImposterRenderTexture(database);
		
		// Setup billboard locked material
		Shader billboardShader = Shader.Find ("Hidden/TerrainEngine/BillboardTree");
		if (!billboardShader)
			Debug.LogError ("Unable to find Hidden/TerrainEngine/BillboardTree shader");
		m_BillboardMaterial = new Material(billboardShader);
		m_BillboardMaterial.hideFlags = HideFlags.HideAndDontSave;
		m_BillboardMaterial.mainTexture = m_ImposterRenderTexture.texture;

		if (database.m_Instances == null || m_Database.prototypes.Length == 0)
			return;
		
		m_TreeBinaryTree = TreeBinaryTreeBuilder.Build (database.m_Instances, database.prototypes, m_TerrainSize, kTreesPerBatch);
	}

	public void SetupMaterials ()
	{
		Shader billboardShader = Shader.Find("Hidden/TerrainEngine/BillboardTree");
		// The material is recreated only if it was destroyed, which reads m_ImposterRenderTexture.
		// Otherwise only the shader is reassigned.
		if (!m_BillboardMaterial)
		{
			m_BillboardMaterial = new Material(billboardShader);
			m_BillboardMaterial.hideFlags = HideFlags.HideAndDontSave;
			m_BillboardMaterial.mainTexture = m_ImposterRenderTexture.texture;
		}
		else
			m_BillboardMaterial.shader = billboardShader;
	}

	public void InjectTree (TreeInstance newTree) 
	{
		// Tries insertion into an existing leaf first. If there is no tree or the leaf is full, it
		// rebuilds from the database's whole instance array, which includes newTree only if the
		// database already holds it.
		if (m_TreeBinaryTree == null || !TreeBinaryTreeBuilder.Add(m_TreeBinaryTree, newTree, m_Database.prototypes, m_TerrainSize, kTreesPerBatch))
			m_TreeBinaryTree = TreeBinaryTreeBuilder.Build (m_Database.m_Instances, m_Database.prototypes, m_TerrainSize, kTreesPerBatch);
	}
	
	public void RemoveTrees (Vector3 pos, float radius, int prototypeIndex) 
	{
		// The arguments are unused; any removal rebuilds everything from the database.
		ReloadTrees();
	}
	
	public void ReloadTrees() 
	{
		ReloadTrees (kTreesPerBatch);
	}

	void ReloadTrees(int treesPerBatch)
	{
		if (m_Database != null)
		{
			// Missing or empty instances leave no tree, so Render draws nothing.
			if (m_Database.m_Instances == null || m_Database.m_Instances.Length == 0)
				m_TreeBinaryTree = null;
			else
				m_TreeBinaryTree = TreeBinaryTreeBuilder.Build (m_Database.m_Instances, m_Database.prototypes, m_TerrainSize, treesPerBatch);
		}	
	}

	public void Render (Camera camera, Light[] lights, float meshTreeDistance, float billboardTreeDistance, float crossFadeLength, int maximumMeshTrees, bool useLightMap)
	{
		if (m_TreeBinaryTree == null || m_Database == null)
			return;
			
		bool supported = SystemInfo.supportsRenderTextures && SystemInfo.supportsVertexPrograms;
		// The imposter texture is rebuilt whenever hardware support differs from the state it was
		// created with, and the billboard material is pointed at the new texture.
		if (supported != m_ImposterRenderTexture.m_Supported)
		{
			m_ImposterRenderTexture.Cleanup ();
			m_ImposterRenderTexture = new ImposterRenderTexture (m_Database);
			m_BillboardMaterial.mainTexture = m_ImposterRenderTexture.texture;
		}
		
		if (!m_ImposterRenderTexture.m_Supported)
		{
			// Without imposters the billboard range collapses onto the mesh range and the fade is
			// off. A leaf's 3D distance is at least its 2D distance, so no batches qualify and
			// trees beyond mesh distance are not drawn.
			billboardTreeDistance = meshTreeDistance;
			crossFadeLength = 0.0f;
		}
			
		meshTreeDistance = Mathf.Min (billboardTreeDistance, meshTreeDistance);
		// With mesh 50, billboard 200 and fade 20, the fade stays 20. The squared thresholds
		// become 2500, 40000 and 70² = 4900 for the fade end.
		crossFadeLength = Mathf.Clamp (crossFadeLength, 0.0f, billboardTreeDistance - meshTreeDistance);

		m_CrossFadeLength = crossFadeLength;
		m_SqrMeshTreeDistance = meshTreeDistance * meshTreeDistance;
		m_SqrBillboardTreeDistance = billboardTreeDistance * billboardTreeDistance;
		m_SqrCrossFadeEndDistance = (meshTreeDistance + m_CrossFadeLength) * (meshTreeDistance + m_CrossFadeLength);
		
		Vector3 cameraPos = camera.transform.position;
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);

		if (useLightMap != m_UseLightmap)
		{
			m_UseLightmap = useLightMap;
			// A lightmap toggle discards every cached billboard mesh so they are generated again.
			CleanupBillboardMeshes ();
		}
			
		ArrayList closeupBillboards = new ArrayList();

		ArrayList previousBatches = m_RenderedBatches;
        foreach (TreeBinaryTree renderedBatch in previousBatches)
		{
			// Batches drawn last frame are marked -1. RenderBatch sets those still visible back to
			// 1, and any left at -1 lose their mesh below.
			if (renderedBatch.visible == 1)
				renderedBatch.visible = -1;
		}
		
		m_RenderedBatches = new ArrayList();
		m_FullTrees.Clear ();
		RenderRecurse (m_TreeBinaryTree, planes, closeupBillboards, cameraPos);

		foreach (TreeBinaryTree renderedBatch in previousBatches)
		{
			if (renderedBatch.visible == -1)
			{
				Object.DestroyImmediate (renderedBatch.mesh);
				renderedBatch.visible = 0;
			}
		}
		
		m_FullTrees.Sort ();
		// After sorting by TreeInstance's own ordering, the first degenerateCount entries become
		// billboards. For example, 120 full trees with a limit of 100 move the first 20.
		int degenerateCount = m_FullTrees.Count - maximumMeshTrees;
		if ( degenerateCount > 0 )
		{
			for (int i=0;i<degenerateCount; i++)
				closeupBillboards.Add (m_FullTrees[i]);
			m_FullTrees.RemoveRange (0, degenerateCount);
		}

		TreeInstance[] sortedCloseupBillboards = (TreeInstance[])closeupBillboards.ToArray (typeof(TreeInstance));
		System.Array.Sort (sortedCloseupBillboards);

		Graphics.SetupVertexLights(lights);
		// At most four lights pass a direction to the shaders, each the negated forward vector.
		for (int i=0;i<Mathf.Min(lights.Length, 4);i++)
			Shader.SetGlobalVector("_TerrainTreeLightDirections" + i, -lights[i].transform.forward);
		
		
		if (m_ImposterRenderTexture.m_Supported)
			m_ImposterRenderTexture.UpdateImposters (camera, lights);

		UpdateShader (camera);
		// A single pass of the billboard material is set before both the batch meshes and the
		// close billboard mesh are drawn.
		m_BillboardMaterial.SetPass (0);

        foreach (TreeBinaryTree renderedBatch in m_RenderedBatches)
		{
			Graphics.DrawMesh (renderedBatch.mesh, Vector3.zero, Quaternion.identity, 0);
		}
		
		
		if (m_ImposterRenderTexture.m_Supported)
		{
			// The close billboard mesh is created lazily and rebuilt every frame from the sorted
			// close set.
			if (m_CloseBillboardMesh == null)
			{
				m_CloseBillboardMesh = new Mesh();
				m_CloseBillboardMesh.hideFlags = HideFlags.DontSave;
			}
			GenerateBillboardMesh (m_CloseBillboardMesh, sortedCloseupBillboards, true);
			Graphics.DrawMesh(m_CloseBillboardMesh, Vector3.zero, Quaternion.identity, 0);
		}

		Vector3 angles = camera.transform.eulerAngles;
		Quaternion billboardRot = Quaternion.Euler(angles.x, angles.y, 0);

		// The loop covers two material slots and two passes. Every full tree is drawn for slot 0
		// pass 0, then slot 0 pass 1, then slot 1.
		for (int materialIndex=0;materialIndex<2;materialIndex++)
		{
			for (int pass=0;pass<2;pass++)
			{
				foreach (TreeInstance fullTree in m_FullTrees)
				{
					Vector3 position = GetPosition (fullTree);
					
					TreeDatabase.Prototype proto = m_Database.prototypes[fullTree.prototypeIndex];
					
					float mag = Mathf.Sqrt(fullTree.temporaryDistance);
					float alpha = 1.0f;
					// Alpha fades across the cross-fade band. With mesh 50 and fade 20, a tree at
					// 60 gives (70−60)/20 = 0.5, and SmoothStep returns 0.5. Trees at 50 or closer
					// clamp to 1, and at 70 alpha is 0.
					if (!Mathf.Approximately(crossFadeLength, 0.0f))
						alpha = Mathf.SmoothStep(0.0f, 1.0f, (meshTreeDistance + crossFadeLength - mag) / crossFadeLength);
					
					float bendFactor = alpha;
					bendFactor *= proto.bendFactor;
					
					Vector2 bendTime = Vector2.zero;
					Vector2 perlinInput = Vector2.zero;
					// Wind comes from Perlin noise of the x and z position and time. SmoothStep
					// clamps the base values to 0..1 and the second noise adds up to ±5 or ±4.3,
					// so before scaling by alpha and bendFactor the angles reach about 28 and 26.3
					// degrees.
					bendTime.x = 2.0f * Mathf.PerlinNoise(position.x * .02f - Time.time * .3f, position.x * 0.005f) - 1.0f;
					bendTime.y = 2.0f * Mathf.PerlinNoise(position.z * 0.005f, position.z * .02f - Time.time * .23f) - 1.0f;
					perlinInput.x = bendTime.x * Mathf.PerlinNoise(position.x * .22f - Time.time * 0.7f, position.x * 9.005f);
					perlinInput.y = bendTime.y * Mathf.PerlinNoise(position.z * .22f - Time.time * 0.8f, position.z * 9.005f);
					bendTime.x = Mathf.SmoothStep(0.0f, 1.0f, bendTime.x); bendTime.y = Mathf.SmoothStep(0.0f, 1.0f, bendTime.y);
					bendTime.x = bendTime.x * 23 + perlinInput.x * 5; bendTime.y = bendTime.y * 22 + perlinInput.y * 4.3f;
					
					Matrix4x4 bendMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(bendTime.x * bendFactor, 0, bendTime.y * bendFactor), Vector3.one);
					Shader.SetGlobalMatrix("_TerrainEngineBendTree", bendMatrix);
					
					
					Material[] materials = proto.materials;
					// A prototype with fewer materials than the current slot skips that slot.
					if (materials == null || materialIndex >= materials.Length)
						continue;
					
					Color color = proto.originalMaterialColors[materialIndex] * fullTree.color;

					if (m_UseLightmap)
						color = color * fullTree.lightmapColor;
					
					// Pass 0 is always drawn. Pass 1 is drawn only with soft vegetation on and a
					// material that has a second pass.
					if (!(QualitySettings.softVegetation && pass < materials[materialIndex].passCount) && pass >= 1)
						continue;
					
					materials[materialIndex].color = color;
					materials[materialIndex].SetFloat("_Cutoff", QualitySettings.softVegetation ? .7f : .525f);
					materials[materialIndex].SetVector("_Scale", new Vector4(fullTree.widthScale, fullTree.heightScale, fullTree.widthScale, 1));
					
					// Setup transform used for rendering the full grown tree
					
					float offset = proto.treeHeight * fullTree.heightScale * 0.5f;
					// Lowering the mesh by half its scaled height here and raising it by the same
					// offset below makes rotation and scaling pivot at the tree's mid-height.
					Matrix4x4 meshMatrix = Matrix4x4.TRS(new Vector3(0, -offset, 0), Quaternion.identity, Vector3.one);
					
					// The rotation into camera space, the scale and the rotation back squash the
					// tree along the view direction as it fades out. At alpha 0 its depth is 0.02,
					// a flat card; at alpha 1 it keeps full size.
					Vector3 scale = Vector3.Lerp(new Vector3(1, 1, 0.02f), Vector3.one, alpha);
					Matrix4x4 matrix = Matrix4x4.TRS(position + new Vector3(0, offset, 0), billboardRot, scale) * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(billboardRot), Vector3.one) * meshMatrix;
					
					materials[materialIndex].SetPass(pass);
					Graphics.DrawMesh (proto.mesh, matrix, materialIndex);
				}
			}
		}		

		// The bend is reset to identity so later draws are not bent.
		Shader.SetGlobalMatrix ("_TerrainEngineBendTree", Matrix4x4.identity);

		
	}
	
	
	/// <summary>
	/// Returns the squared horizontal (x, z) distance from a point to the box footprint, 0 inside
	/// it. Index 1 is overwritten with z. For extents 5 and a point offset (8, −9), the deltas are
	/// 3 and 4, giving 25.
	/// </summary>
	static float Calculate2DSqrDistance (Bounds rkBox, Vector3 rkPoint)
	{
		Vector3 kDiff = rkPoint - rkBox.center;
		kDiff.y = kDiff.z;
		Vector3 kBoxExtent = rkBox.extents;
		kBoxExtent.y = kBoxExtent.z;
		float fSqrDistance = 0.0f, fDelta;

		for (int i = 0; i < 2; i++)
		{
			if (kDiff[i] < -kBoxExtent[i])
			{
				fDelta = kDiff[i] + kBoxExtent[i];
				fSqrDistance += fDelta*fDelta;
				kDiff[i] = -kBoxExtent[i];
			}
			else if (kDiff[i] > kBoxExtent[i])
			{
				fDelta = kDiff[i] - kBoxExtent[i];
				fSqrDistance += fDelta*fDelta;
				kDiff[i] = kBoxExtent[i];
			}
		}

		return fSqrDistance;
	}
		
	public void RenderRecurse (TreeBinaryTree binTree, Plane[] planes, ArrayList closeupBillboards, Vector3 cameraPos)
	{
		if (binTree == null)
			return;
		
		// The 3D distance drives culling and batch sorting, while the 2D distance chooses between
		// batch and individual trees.
		float sqrmagnitude = binTree.bounds.SqrDistance(cameraPos);
		float sqrmagnitude2D = Calculate2DSqrDistance(binTree.bounds, cameraPos);		
		if (sqrmagnitude > m_SqrBillboardTreeDistance)
			return;

		if (!GeometryUtility.TestPlanesAABB (planes, binTree.bounds))
			return;
		
		if (binTree.instances == null)
		{
			// The child on the far side of the plane from the camera is visited first, so batches
			// are collected back to front.
			if (binTree.splittingPlane.GetSide(cameraPos))
			{
				RenderRecurse (binTree.right, planes, closeupBillboards, cameraPos);
				RenderRecurse (binTree.left, planes, closeupBillboards, cameraPos);
			}
			else
			{
				RenderRecurse (binTree.left, planes, closeupBillboards, cameraPos);
				RenderRecurse (binTree.right, planes, closeupBillboards, cameraPos);
			}
		}
		else if (sqrmagnitude2D > m_SqrMeshTreeDistance)
		{
			// The batch triangles are re-sorted only when the camera-dependent sort index changes.
			binTree.targetSortIndex = SortUtility.CalculateTargetSortIndex (binTree.bounds, cameraPos);
			RenderBatch (binTree, sqrmagnitude);
			if (binTree.targetSortIndex != binTree.sortIndex)
			{
				binTree.sortIndex = binTree.targetSortIndex;
				SortBatch(binTree, binTree.sortIndex);
			}
		}
		else
		{
			for (int i=0;i<binTree.instances.Length;i++)
			{
				TreeInstance instance = binTree.instances[i];
				Vector3 position = GetPosition (instance);
				Bounds bounds = m_Database.prototypes[instance.prototypeIndex].bounds;
				bounds.center = bounds.center + position;
				if (!GeometryUtility.TestPlanesAABB (planes, bounds))
					continue;
				// Height is ignored, so distance is measured horizontally.
				Vector3 diff = position - cameraPos; diff.y = 0;
				float magnitude = diff.sqrMagnitude;

				// The squared distance is stored on the instance; Render takes its square root for
				// the fade alpha.
				instance.temporaryDistance = magnitude;
				
				// Trees inside the cross-fade end become full meshes. Beyond it and inside
				// billboard distance they become close billboards, and farther ones are dropped.
				if (magnitude < m_SqrCrossFadeEndDistance)
					m_FullTrees.Add (instance);
				else if (magnitude < m_SqrBillboardTreeDistance)
					closeupBillboards.Add(instance);
			}
		}
	}
	
	void CleanupBillboardMeshes ()
	{
        foreach (TreeBinaryTree renderedBatch in m_RenderedBatches)
		{
			if (renderedBatch.visible != 0)
				Object.DestroyImmediate (renderedBatch.mesh);	
			renderedBatch.visible = 0;
		}
		
		m_RenderedBatches.Clear();

		// The close billboard mesh is destroyed as well, and Render recreates it lazily.
		Object.DestroyImmediate (m_CloseBillboardMesh);
		m_CloseBillboardMesh = null;
	}

	public void Cleanup ()
	{
		CleanupBillboardMeshes();
		if (m_ImposterRenderTexture != null)
			m_ImposterRenderTexture.Cleanup ();
		
		if (m_BillboardMaterial != null)
			Object.DestroyImmediate (m_BillboardMaterial);
	}
	
	void RenderBatch (TreeBinaryTree binTree, float sqrDistance)
	{
		// A mesh is generated only for a batch that has none. The new mesh is marked unsorted.
		if (binTree.visible == 0)
		{
			binTree.mesh = new Mesh();
			binTree.mesh.hideFlags = HideFlags.DontSave;
			binTree.mesh.name = "tree billboard";
			GenerateBillboardMesh (binTree.mesh, binTree.instances, false);
			binTree.sortIndex = -1;
		}
		
		binTree.visible = 1;
		m_RenderedBatches.Add (binTree);
	}
	
	void UpdateShader (Camera cam)
	{
		Transform t = cam.transform;
		
		// Make billboard facing the camera.
		// When viewed from above or below we want the billboard to face upwards and rotate around the tree trunk
		// So we modify the bilboard to face up and to face the camera horizontally only

		Vector3 upVector = t.InverseTransformDirection(Vector3.up);
		upVector.z = 0;
		upVector = t.TransformDirection(upVector);
		upVector = upVector.normalized;
		
		Vector3 tangent = Vector3.Cross(-t.forward, upVector);
		tangent = tangent.normalized;
		
		Vector3 cameraPos = t.position;
		
		Shader.SetGlobalColor("_TreeBillboardCameraRight", new Vector4(tangent.x, tangent.y, tangent.z, 0));
		Shader.SetGlobalColor("_TreeBillboardCameraUp", new Vector4(upVector.x, upVector.y, upVector.z, 0));
		Shader.SetGlobalColor("_TreeBillboardCameraPos", new Vector4(cameraPos.x, cameraPos.y, cameraPos.z, 1));
		
		// Only the x component carries data, the squared billboard distance.
		Vector4 distances = new Vector4(m_SqrBillboardTreeDistance, 0, 0, 0);
		Shader.SetGlobalColor("_TreeBillboardDistances", distances);
	}
	
	
	
	public Vector3 GetPosition (TreeInstance instance) 
	{
		return Vector3.Scale (instance.position, m_TerrainSize);
	}
	
	
	static void SortBatch (TreeBinaryTree tree, int sortIndex)
	{
		TreeInstance[] instances = tree.instances;
		int[] order = new int[instances.Length];
		
		for (int i=0;i<order.Length;i++) order[i] = i;
		// Sort index 4 keeps the instance order. Any other index sorts instance indices ascending
		// by the dot product of the unscaled position and that direction.
		if (sortIndex != 4)
		{
			Vector3 sortDir = SortUtility.sortDirections[sortIndex];
			float[] distances = new float[instances.Length];
            for (int i = 0; i < distances.Length; i++)
				distances[i] = Vector3.Dot(instances[i].position, sortDir);
            System.Array.Sort(distances, order);
		}

		int[] triangles = new int[instances.Length * 6];
		for (int i=0;i<instances.Length;i++)
		{
			int vertIndex = i * 6;
			// Each instance owns four consecutive vertices forming two triangles. Instance 2 uses
			// vertices 8–11, giving triangles (8,9,10) and (10,9,11).
			int quadIndex = order[i] * 4;
			triangles[vertIndex+0] = quadIndex + 0; triangles[vertIndex+1] = quadIndex + 1; triangles[vertIndex+2] = quadIndex + 2;
			triangles[vertIndex+3] = quadIndex + 2; triangles[vertIndex+4] = quadIndex + 1; triangles[vertIndex+5] = quadIndex + 3;
		}
		
		tree.mesh.triangles = triangles;
	}

	public RenderTexture GetImposterRenderTexture ()
	{
		if (m_ImposterRenderTexture != null)
			return m_ImposterRenderTexture.texture;
		return null;
	}

	TreeDatabase			m_Database = null;
	Material				m_BillboardMaterial = null;

	Vector3				m_TerrainSize;

	TreeBinaryTree			m_TreeBinaryTree = null;

	float				m_SqrBillboardTreeDistance = 0.0f;
	float				m_SqrMeshTreeDistance = 0.0f;
	float				m_CrossFadeLength = 0.0f;
	float				m_SqrCrossFadeEndDistance = 0.0f;

	Mesh				m_CloseBillboardMesh = null;
	ArrayList				m_FullTrees = null;

	ArrayList				m_RenderedBatches = null;

	/// <summary>
	/// This is the batch size passed as minimumInstances, so Add lets a leaf hold up to 1000
	/// instances.
	/// </summary>
	const	int			kTreesPerBatch = 500;

	internal ImposterRenderTexture m_ImposterRenderTexture = null;
	
	bool				m_UseLightmap = false;
}
}
