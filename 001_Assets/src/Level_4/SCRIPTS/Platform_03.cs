/*
 * Spins the object about its local z axis at 20 degrees per second.
 */
using UnityEngine;

[System.Serializable]
public class Platform_03 : MonoBehaviour
{
	public Platform_03 ()
	{
	}

	public void FixedUpdate ()
	{
		transform.Rotate ((Vector3.forward * Time.deltaTime) * 20);
		return;
	}

	public void Main ()
	{
	}
}
