/*
 * Moves any object whose name contains Pinball, on entering this trigger, to one fixed spot.
 */
using System;
using UnityEngine;

[Serializable]
public class BallReturn : MonoBehaviour
{
	public void OnTriggerEnter(Collider other)
	{
		if (other.name.IndexOf("Pinball") > -1)
		{
			other.transform.position = new Vector3(-26.3213f, -6.224166f, 43.32477f);
		}
	}

	public void Main()
	{
	}
}
