/*
 * Lets the player step through six cars using left and right arrow objects. Each car has a preview
 * texture for car_gui and a GameObject. All six objects are deactivated first, then at most one is
 * activated, the one matching GameManager.car_choice. Start only restores the display from the
 * stored choice. OnMouseUp changes the choice, wraps it into 1–6, sends "swap" to the newly shown
 * car and saves the choice to PlayerPrefs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class change_car : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Preview textures for car_choice 1 to 6, shown on car_gui.
	/// </summary>
	public UnityEngine.Texture2D car1;

	public UnityEngine.Texture2D car2;

	public UnityEngine.Texture2D car3;

	public UnityEngine.Texture2D car4;

	public UnityEngine.Texture2D car5;

	public UnityEngine.Texture2D car6;

	/// <summary>
	/// Car objects in the same order as car1–car6.
	/// </summary>
	public UnityEngine.GameObject carGO1;

	public UnityEngine.GameObject carGO2;

	public UnityEngine.GameObject carGO3;

	public UnityEngine.GameObject carGO4;

	public UnityEngine.GameObject carGO5;

	public UnityEngine.GameObject carGO6;

	public UnityEngine.GUITexture car_gui;

	public void Start()
	{
		carGO1.SetActiveRecursively(false);
		carGO2.SetActiveRecursively(false);
		carGO3.SetActiveRecursively(false);
		carGO4.SetActiveRecursively(false);
		carGO5.SetActiveRecursively(false);
		carGO6.SetActiveRecursively(false);
		// A car_choice outside 1–6 leaves every car inactive and car_gui's texture unchanged.
		int num = GameManager.car_choice;
		if (num == 1)
		{
			car_gui.texture = car1;
			carGO1.SetActiveRecursively(true);
		}
		else if (num == 2)
		{
			car_gui.texture = car2;
			carGO2.SetActiveRecursively(true);
		}
		else if (num == 3)
		{
			car_gui.texture = car3;
			carGO3.SetActiveRecursively(true);
		}
		else if (num == 4)
		{
			car_gui.texture = car4;
			carGO4.SetActiveRecursively(true);
		}
		else if (num == 5)
		{
			car_gui.texture = car5;
			carGO5.SetActiveRecursively(true);
		}
		else if (num == 6)
		{
			car_gui.texture = car6;
			carGO6.SetActiveRecursively(true);
		}
	}

	public void OnMouseUp()
	{
		if (!GameManager.opt_gameoptions)
		{
			// The direction comes from this GUITexture's name, so one script serves both arrows.
			// Any other name leaves the choice as it is but still refreshes the display.
			if (guiTexture.name == "car_left")
			{
				GameManager.car_choice = checked(GameManager.car_choice - 1);
			}
			if (guiTexture.name == "car_right")
			{
				GameManager.car_choice = checked(GameManager.car_choice + 1);
			}
			// Wrap around: 1 - 1 = 0 becomes 6, and 6 + 1 = 7 becomes 1.
			if (GameManager.car_choice < 1)
			{
				GameManager.car_choice = 6;
			}
			if (GameManager.car_choice > 6)
			{
				GameManager.car_choice = 1;
			}
			carGO1.SetActiveRecursively(false);
			carGO2.SetActiveRecursively(false);
			carGO3.SetActiveRecursively(false);
			carGO4.SetActiveRecursively(false);
			carGO5.SetActiveRecursively(false);
			carGO6.SetActiveRecursively(false);
			int num = GameManager.car_choice;
			if (num == 1)
			{
				car_gui.texture = car1;
				carGO1.SetActiveRecursively(true);
				// Unlike Start, a click also broadcasts "swap" to the shown car and its children.
				carGO1.BroadcastMessage("swap");
			}
			else if (num == 2)
			{
				car_gui.texture = car2;
				carGO2.SetActiveRecursively(true);
				carGO2.BroadcastMessage("swap");
			}
			else if (num == 3)
			{
				car_gui.texture = car3;
				carGO3.SetActiveRecursively(true);
				carGO3.BroadcastMessage("swap");
			}
			else if (num == 4)
			{
				car_gui.texture = car4;
				carGO4.SetActiveRecursively(true);
				carGO4.BroadcastMessage("swap");
			}
			else if (num == 5)
			{
				car_gui.texture = car5;
				carGO5.SetActiveRecursively(true);
				carGO5.BroadcastMessage("swap");
			}
			else if (num == 6)
			{
				car_gui.texture = car6;
				carGO6.SetActiveRecursively(true);
				carGO6.BroadcastMessage("swap");
			}
			// Stores the new pick in PlayerPrefs under "car_choice".
			PlayerPrefs.SetInt("car_choice", GameManager.car_choice);
		}
	}
}
