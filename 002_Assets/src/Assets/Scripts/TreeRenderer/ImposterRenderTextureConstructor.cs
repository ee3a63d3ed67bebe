using UnityEngine;

namespace UnityEngineInternal
{
internal partial class ImposterRenderTexture
{
	public ImposterRenderTexture (TreeDatabase database)
	{
		m_TreeDatabase = database;
		m_Supported = SystemInfo.supportsRenderTextures && SystemInfo.supportsVertexPrograms;
		m_ImposterHeight = 64;
		m_MaxImposterSize = 512;

		// No angle rendered yet, so the first UpdateImposters renders
		m_AngleX = Mathf.Infinity;
		m_AngleY = Mathf.Infinity;

		// Each imposter is m_ImposterHeight pixels high and as wide as its tree's aspect asks,
		// laid out in rows no wider than m_MaxImposterSize, with padding between them
		TreeDatabase.Prototype[] prototypes = database.prototypes;
		int padding = (int)kImpostorPadding;
		Rect[] pixels = new Rect[prototypes.Length];
		int x = 0, y = 0, width = 1;
		float reach = 1.0f;
		for (int i=0;i<prototypes.Length;i++)
		{
			int w = Mathf.Clamp (Mathf.CeilToInt (m_ImposterHeight * prototypes[i].treeAspectRatio), 1, m_MaxImposterSize);
			if (x > 0 && x + w > m_MaxImposterSize)
			{
				x = 0;
				y += m_ImposterHeight + padding;
			}
			pixels[i] = new Rect (x, y, w, m_ImposterHeight);
			x += w + padding;
			width = Mathf.Max (width, x - padding);
			reach = Mathf.Max (reach, (prototypes[i].treeHeight + prototypes[i].treeWidth) * 4);
		}

		int textureWidth = Mathf.NextPowerOfTwo (width);
		int textureHeight = Mathf.NextPowerOfTwo (y + m_ImposterHeight);
		m_Areas = new Rect[prototypes.Length];
		for (int i=0;i<pixels.Length;i++)
			m_Areas[i] = new Rect (pixels[i].x / textureWidth, pixels[i].y / textureHeight, pixels[i].width / textureWidth, pixels[i].height / textureHeight);

		if (!m_Supported)
			return;

		m_Texture = new RenderTexture (textureWidth, textureHeight, 16);
		m_Texture.hideFlags = HideFlags.HideAndDontSave;

		// UpdateImposter places the camera (treeHeight + treeWidth) * 2 from each tree
		GameObject cameraObject = new GameObject ("Imposter Camera", typeof(Camera));
		cameraObject.hideFlags = HideFlags.HideAndDontSave;
		m_Camera = cameraObject.camera;
		m_Camera.enabled = false;
		m_Camera.orthographic = true;
		m_Camera.nearClipPlane = 0.1f;
		m_Camera.farClipPlane = reach;
		m_Camera.backgroundColor = new Color (0, 0, 0, 0);
		m_Camera.targetTexture = m_Texture;
	}
}
}
