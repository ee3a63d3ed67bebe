/*
 * Spins about local z the opposite way, at 17 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class Platform_02 : MonoBehaviour
{
	public Platform_02 ()
	{
	}

	public void FixedUpdate ()
	{
		transform.Rotate (((-Vector3.forward) * Time.deltaTime) * 17);
		return;
	}

	public void Main ()
	{
	}
}
