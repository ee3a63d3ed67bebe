/*
 * Releasing a mouse click over this object's collider loads the _Title scene.
 */
using System;
using UnityEngine;

[Serializable]
public class BackToMenu : MonoBehaviour
{
	public void OnMouseUp()
	{
		Application.LoadLevel("_Title");
	}

	public void Main()
	{
	}
}
