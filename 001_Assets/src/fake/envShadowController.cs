/*
 * Sets the renderer's shadow flags from GameManager options at start, and at night, on hardware
 * without shadow support, darkens every material instead.
 */
using UnityEngine;

[System.Serializable]
public class envShadowController : MonoBehaviour
{
	public envShadowController ()
	{
	}

	public void Start ()
	{
		// Only this branch clears receiveShadows.
		if (GameManager.opt_nighttimeoptimum && GameManager.opt_nighttime != 0) {
			renderer.castShadows = false;
			renderer.receiveShadows = false;
		} else if (GameManager.opt_environmentshadows) {
			renderer.castShadows = true;
		} else {
			renderer.castShadows = false;
		}
	
		if (GameManager.opt_nighttime != 0)
		if (!SystemInfo.supportsShadows) {
			var i = 0;
			while (i < renderer.materials.Length) {
				var darkenLevel = 0.3f;
	
				var color = renderer.materials [i].color;
				// RGB are scaled by 0.3 and alpha is kept: a red of 0.5 becomes 0.15.
				color = new Color(color.r * darkenLevel, color.g * darkenLevel, color.b * darkenLevel, color.a);
				renderer.materials [i].color = color;
				++i;
			}
		}
	}
	
	public void Main ()
	{
	}
}
