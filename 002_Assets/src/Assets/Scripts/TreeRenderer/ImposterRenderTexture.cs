/*
 * Renders one billboard image per tree prototype into a shared render texture, using an off-screen
 * camera turned to match the main camera's pitch and yaw. UpdateImposters does nothing while the
 * texture exists and both angles have moved less than 0.1 degrees since the last render. Otherwise
 * it clears the whole texture once and then draws each prototype into its own rectangle of
 * m_Areas, indexed the same way as the database's prototype array. Cleanup destroys the camera's
 * game object and the texture.
 */
using UnityEngine;

namespace UnityEngineInternal
{
    internal partial class ImposterRenderTexture
	{
		const float kMinimumAngleDelta = 0.1f;
		const float kImpostorPadding = 1.0f;

		RenderTexture	m_Texture = null;
		public bool		m_Supported = false;
		Camera			m_Camera = null;
		Rect[]			m_Areas = null;
		MeshFilter		m_ImposterTree = null;
	
		internal float m_AngleX = 0.0f;
		internal float m_AngleY = 0.0f;

		TreeDatabase	m_TreeDatabase;

		int				m_ImposterHeight;
		int				m_MaxImposterSize;
		
		public Rect GetArea (int index)
		{
			return m_Areas[index];
		}
		
		public void Cleanup ()
		{
			if (m_Camera != null)
				Object.DestroyImmediate (m_Camera.gameObject);
			Object.DestroyImmediate (m_Texture);
		}
		
		public RenderTexture texture
		{
			get { return m_Texture; }
		}
		
		public void UpdateImposters (Camera mainCamera, Light[] lights)
		{
			Vector3 euler = mainCamera.transform.eulerAngles;

			if (m_Texture.IsCreated())
			{
				// Mathf.DeltaAngle wraps across 360, so a change from 359.95 to 0.02 counts as
				// 0.07 degrees and the render is still skipped.
				if (m_AngleX != Mathf.Infinity && Mathf.Abs(Mathf.DeltaAngle(m_AngleX, euler.x)) < kMinimumAngleDelta
					&& m_AngleY != Mathf.Infinity && Mathf.Abs(Mathf.DeltaAngle(m_AngleY, euler.y)) < kMinimumAngleDelta)
					return;
			}
			
			m_AngleX = euler.x;
			m_AngleY = euler.y;
			
			m_Camera.transform.eulerAngles = new Vector3(euler.x, euler.y, 0);

			// The current camera is saved here and restored once every prototype has been drawn.
			Camera currentCamera = Camera.current;
			
			m_Camera.rect = new Rect(0, 0, 1, 1);
			
			// The colour clear covers the full viewport and runs once. Each prototype then renders
			// with CameraClearFlags.Nothing, so rectangles drawn earlier are kept.
			m_Camera.clearFlags = CameraClearFlags.Color;
			m_Camera.RenderDontRestore ();
			
			TreeDatabase.Prototype[] prototypes = m_TreeDatabase.prototypes;
			for (int i=0;i<prototypes.Length;i++)
			{
				Rect rect = m_Areas[i];
				UpdateImposter (mainCamera, lights, rect, prototypes[i]);
			}
			
			Camera.SetupCurrent(currentCamera);
		}
		
		void UpdateImposter (Camera mainCamera, Light[] lights, Rect rect, TreeDatabase.Prototype prototype)
		{
			if (prototype.imposterMaterials == null)
				return;

			Transform cameraTransform = m_Camera.transform;
			// The camera is placed at the tree's mid-height and then moved back along its own axis
			// by twice the height plus width. For height 10 and width 4 that is 28 units.
			cameraTransform.position = new Vector3(0.0f, prototype.treeHeight * 0.5f, 0.0f);
			m_Camera.transform.Translate (Vector3.back * (prototype.treeHeight + prototype.treeWidth) * 2);

			// Setup camera and light info
			m_Camera.clearFlags = CameraClearFlags.Nothing;
			m_Camera.rect = rect;
			m_Camera.aspect = prototype.treeAspectRatio;
			// Half the tree height as orthographic size makes the tree's full height fill the
			// rectangle vertically.
			m_Camera.orthographicSize = prototype.treeHeight * 0.5f;
			m_Camera.RenderDontRestore ();

			Graphics.SetupVertexLights(lights);
			Shader.SetGlobalMatrix ("_TerrainEngineBendTree", Matrix4x4.identity);

			for (int i=0;i<prototype.imposterMaterials.Length; i++)
			{
				// The colour and cutoff arrays are read at the material index, so each needs at
				// least as many entries as imposterMaterials.
				Color origColor = prototype.originalMaterialColors[i];
				float invCutoff = prototype.inverseAlphaCutoff[i];
				
				prototype.imposterMaterials[i].color = origColor;
				prototype.imposterMaterials[i].SetFloat("_HalfOverCutoff", invCutoff);
				
				for (int pass=0;pass<prototype.imposterMaterials[i].passCount;pass++)
				{
					prototype.imposterMaterials[i].SetPass(pass);
					Graphics.DrawMesh (prototype.mesh, Vector3.zero, Quaternion.identity, i);
				}
			}
		}
	}
}
