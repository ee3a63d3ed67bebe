/*
 * Lets the player step through ten environments using left and right arrow objects. For each one
 * it shows a preview on env_gui and a background with the same number on back_gui. Start only
 * shows the textures for the stored GameManager.env_choice. OnMouseUp moves the choice, wraps it
 * into 1–10 and updates both textures. It then sends "swap" to whichever of the six car objects
 * are active and saves the choice to PlayerPrefs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class change_env : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Environment previews for env_choice 1 to 10, shown on env_gui.
	/// </summary>
	public UnityEngine.Texture2D env1;

	public UnityEngine.Texture2D env2;

	public UnityEngine.Texture2D env3;

	public UnityEngine.Texture2D env4;

	public UnityEngine.Texture2D env5;

	public UnityEngine.Texture2D env6;

	public UnityEngine.Texture2D env7;

	public UnityEngine.Texture2D env8;

	public UnityEngine.Texture2D env9;

	public UnityEngine.Texture2D env10;

	public UnityEngine.GUITexture env_gui;

	/// <summary>
	/// Backgrounds paired by number with env1–env10, shown on back_gui.
	/// </summary>
	public UnityEngine.Texture2D back1;

	public UnityEngine.Texture2D back2;

	public UnityEngine.Texture2D back3;

	public UnityEngine.Texture2D back4;

	public UnityEngine.Texture2D back5;

	public UnityEngine.Texture2D back6;

	public UnityEngine.Texture2D back7;

	public UnityEngine.Texture2D back8;

	public UnityEngine.Texture2D back9;

	public UnityEngine.Texture2D back10;

	public UnityEngine.GUITexture back_gui;

	public UnityEngine.Transform time_time;

	public UnityEngine.Transform time_left;

	public UnityEngine.Transform time_right;

	/// <summary>
	/// Car objects. OnMouseUp only checks which of them are active and messages those.
	/// </summary>
	public UnityEngine.GameObject carGO1;

	public UnityEngine.GameObject carGO2;

	public UnityEngine.GameObject carGO3;

	public UnityEngine.GameObject carGO4;

	public UnityEngine.GameObject carGO5;

	public UnityEngine.GameObject carGO6;

	public void Start()
	{
		int num = GameManager.env_choice;
		// Values outside 1–10 leave both textures as they were.
		if (num == 1)
		{
			env_gui.texture = env1;
			back_gui.texture = back1;
		}
		else if (num == 2)
		{
			env_gui.texture = env2;
			back_gui.texture = back2;
		}
		else if (num == 3)
		{
			env_gui.texture = env3;
			back_gui.texture = back3;
		}
		else if (num == 4)
		{
			env_gui.texture = env4;
			back_gui.texture = back4;
		}
		else if (num == 5)
		{
			env_gui.texture = env5;
			back_gui.texture = back5;
		}
		else if (num == 6)
		{
			env_gui.texture = env6;
			back_gui.texture = back6;
		}
		else if (num == 7)
		{
			env_gui.texture = env7;
			back_gui.texture = back7;
		}
		else if (num == 8)
		{
			env_gui.texture = env8;
			back_gui.texture = back8;
		}
		else if (num == 9)
		{
			env_gui.texture = env9;
			back_gui.texture = back9;
		}
		else if (num == 10)
		{
			env_gui.texture = env10;
			back_gui.texture = back10;
		}
	}

	public void OnMouseUp()
	{
		// Clicks are ignored while GameManager.opt_gameoptions is true.
		if (!GameManager.opt_gameoptions)
		{
			// Which arrow was clicked is read from this GUITexture's name. Other names change
			// nothing in the choice, but the textures and cars are still refreshed.
			if (guiTexture.name == "env_left")
			{
				GameManager.env_choice = checked(GameManager.env_choice - 1);
			}
			if (guiTexture.name == "env_right")
			{
				GameManager.env_choice = checked(GameManager.env_choice + 1);
			}
			// Wrap around: 1 - 1 = 0 becomes 10, and 10 + 1 = 11 becomes 1.
			if (GameManager.env_choice < 1)
			{
				GameManager.env_choice = 10;
			}
			if (GameManager.env_choice > 10)
			{
				GameManager.env_choice = 1;
			}
			int num = GameManager.env_choice;
			if (num == 1)
			{
				env_gui.texture = env1;
				back_gui.texture = back1;
			}
			else if (num == 2)
			{
				env_gui.texture = env2;
				back_gui.texture = back2;
			}
			else if (num == 3)
			{
				env_gui.texture = env3;
				back_gui.texture = back3;
			}
			else if (num == 4)
			{
				env_gui.texture = env4;
				back_gui.texture = back4;
			}
			else if (num == 5)
			{
				env_gui.texture = env5;
				back_gui.texture = back5;
			}
			else if (num == 6)
			{
				env_gui.texture = env6;
				back_gui.texture = back6;
			}
			else if (num == 7)
			{
				env_gui.texture = env7;
				back_gui.texture = back7;
			}
			else if (num == 8)
			{
				env_gui.texture = env8;
				back_gui.texture = back8;
			}
			else if (num == 9)
			{
				env_gui.texture = env9;
				back_gui.texture = back9;
			}
			else if (num == 10)
			{
				env_gui.texture = env10;
				back_gui.texture = back10;
			}
			// Each active car object and its children receive "swap" after the new textures are
			// set; inactive ones are skipped.
			if (carGO1.active)
			{
				carGO1.BroadcastMessage("swap");
			}
			if (carGO2.active)
			{
				carGO2.BroadcastMessage("swap");
			}
			if (carGO3.active)
			{
				carGO3.BroadcastMessage("swap");
			}
			if (carGO4.active)
			{
				carGO4.BroadcastMessage("swap");
			}
			if (carGO5.active)
			{
				carGO5.BroadcastMessage("swap");
			}
			if (carGO6.active)
			{
				carGO6.BroadcastMessage("swap");
			}
			// Stores the new choice in PlayerPrefs under "env_choice".
			PlayerPrefs.SetInt("env_choice", GameManager.env_choice);
		}
	}
}
