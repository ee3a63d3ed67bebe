/*
 * Starts at a fixed world position; on trigger entry it plays the root animation and sets the
 * entering root rigidbody's z velocity to -50.
 */
using UnityEngine;

[System.Serializable]
public class Level4_Punch : MonoBehaviour
{
	private bool punching;

	public Level4_Punch ()
	{
		punching = false;
	}

	public void Start ()
	{
		transform.position = new Vector3 (-26.43706f, -6.104779f, 52.62513f);
	}

	public void OnTriggerEnter (Collider other)
	{
		transform.root.animation.Play ();
		var velocity = other.transform.root.rigidbody.velocity;
		velocity.z = -50;
		other.transform.root.rigidbody.velocity = velocity;
		return;
	}

	public void move_puncher (object m)
	{
		// Subtracts m, converted to float, from local z: with m = 2, z goes from 5 to 3.
		var position = transform.localPosition;
		position.z = transform.localPosition.z - System.Convert.ToSingle (m);
		transform.localPosition = position;
	}

	public void Main ()
	{
	}
}
