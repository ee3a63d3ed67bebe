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
			var m = collision.transform.root.rigidbody.velocity;
			m.z = -20;
			collision.transform.root.rigidbody.velocity = m;
			var u = collision.transform.root.rigidbody.velocity;
			u.y = 10;
			collision.transform.root.rigidbody.velocity = u;
			padd.paddles = false;
		}
	}

	public void Main ()
	{
	}
}
