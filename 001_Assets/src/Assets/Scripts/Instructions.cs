/*
 * Clicking this object loads the "_Instructions" scene unless GameManager.opt_gameoptions is true.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class Instructions : UnityEngine.MonoBehaviour
{
	public void OnMouseUp()
	{
		if (!GameManager.opt_gameoptions)
		{
			UnityEngine.Application.LoadLevel("_Instructions");
		}
	}
}
