/*
 * On start, makes physics ignore contacts between this object's collider and two cameras found by
 * name in the scene.
 */
using UnityEngine;
using System;

[Serializable]
public class CarColliderSetup : MonoBehaviour
{
	public void Start ()
	{
		GameObject camMain = GameObject.Find("camera_Main");
		GameObject camTop = GameObject.Find("camera_Top");
		
		// A missing camera only logs a message; the other is still handled.
		if (camMain)
			Physics.IgnoreCollision(camMain.collider, collider);
		else
			Debug.Log("camMain Not Found Yet!");
		if (camTop)
			Physics.IgnoreCollision(camTop.collider, collider);
		else
			Debug.Log("camTop Not Found Yet!");
	}
	
	public void Main ()
	{
	}
	
	public CarColliderSetup ()
	{
	}
}
