/*
 * On mouse press, opens the games web page through Application.OpenURL unless
 * GameManager.opt_gameoptions is true.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class LoadWebsite : UnityEngine.MonoBehaviour
{
	public void OnMouseDown()
	{
		if (!GameManager.opt_gameoptions)
		{
			UnityEngine.Application.OpenURL("http://games.studio.example/");
		}
	}
}
