/*
 * At start, gives the light soft shadows only when real shadows are on, and forces per-vertex
 * lighting for the forced-light or low-spec settings.
 */
using UnityEngine;

[System.Serializable]
public class lightShadowController : MonoBehaviour
{
	public lightShadowController ()
	{
	}

	public void Start ()
	{
		if (GameManager.opt_realshadows) {
			light.shadows = LightShadows.Soft;
		} else {
			light.shadows = LightShadows.None;
		}
	
		if (GameManager.opt_forcelights || GameManager.opt_lowspec) {
			light.renderMode = LightRenderMode.ForceVertex;
		}
	}

	public void Main ()
	{
	}
}
