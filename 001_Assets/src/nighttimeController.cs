/*
 * At start, keeps this object and its children active only when opt_nighttime is nonzero, and
 * forces per-vertex lighting when opt_forcelights is set.
 */
using UnityEngine;

[System.Serializable]
public class nighttimeController : MonoBehaviour
{
	public nighttimeController ()
	{
	}

	public void Start ()
	{
		if (GameManager.opt_nighttime != 0) {
			transform.gameObject.SetActiveRecursively (true);
		} else {
			transform.gameObject.SetActiveRecursively (false);
		}
	
		if (GameManager.opt_forcelights) {
			light.renderMode = LightRenderMode.ForceVertex;
		}
	}

	public void Main ()
	{
	}
}
