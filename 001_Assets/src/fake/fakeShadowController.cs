/*
 * Shows this object and its children only when real shadows are off, and hides them otherwise.
 */
using UnityEngine;

[System.Serializable]
public class fakeShadowController : MonoBehaviour
{
	public fakeShadowController ()
	{
	}

	public void Start ()
	{
		if (GameManager.opt_realshadows) {
			gameObject.SetActiveRecursively (false);
		} else {
			gameObject.SetActiveRecursively (true);
		}
	}

	public void Main ()
	{
	}
}
