/*
 * Trigger entry plays the root animation and raises paddles, a flag that Level4_Collider reads and
 * then clears.
 */
using UnityEngine;

[System.Serializable]
public class Level4_Paddles : MonoBehaviour
{
	public bool paddles;

	public Level4_Paddles ()
	{
		paddles = false;
	}

	public void OnTriggerEnter (Collider other)
	{
		transform.root.animation.Play ();
		paddles = true;
		return;
	}

	public void Main ()
	{
	}
}
