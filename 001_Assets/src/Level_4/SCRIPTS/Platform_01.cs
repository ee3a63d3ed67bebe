/*
 * Spins the object about its local z axis at 31 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class Platform_01 : MonoBehaviour
{
	public Platform_01 ()
	{
	}

	public void FixedUpdate ()
	{
		transform.Rotate ((Vector3.forward * Time.deltaTime) * 31);
		return;
	}

	public void Main ()
	{
	}
}
