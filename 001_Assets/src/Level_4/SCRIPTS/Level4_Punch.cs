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
		transform.position = new Vector3 (26.43706f * -1, 6.104779f * -1, 52.62513f);
	}

	public void OnTriggerEnter (Collider other)
	{
		transform.root.animation.Play ();
		var n = other.transform.root.rigidbody.velocity;
		n.z = -50;
		other.transform.root.rigidbody.velocity = n;
		return;
	}

	public void move_puncher (object m)
	{
		var dz = transform.localPosition;
		var ia = transform.localPosition.z - System.Convert.ToSingle (m);
		dz.z = ia;
		transform.localPosition = dz;
	}

	public void Main ()
	{
	}
}
