/*
 * When padd.paddles is set, the next collision gives the colliding root rigidbody a z velocity of
 * -20 and a y velocity of 10, then clears the flag so it acts once per raise.
 */
using UnityEngine;

[System.Serializable]
public class Level4_Collider : MonoBehaviour
{
	public Level4_Paddles padd;

	public Level4_Collider ()
	{
	}

	public void OnCollisionEnter (Collision collision)
	{
		if(padd.paddles) {
			var velocity = collision.transform.root.rigidbody.velocity;
			velocity.z = -20;
			collision.transform.root.rigidbody.velocity = velocity;
			velocity = collision.transform.root.rigidbody.velocity;
			velocity.y = 10;
			collision.transform.root.rigidbody.velocity = velocity;
			padd.paddles = false;
		}
	}

	public void Main ()
	{
	}
}
