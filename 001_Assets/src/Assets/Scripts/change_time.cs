/*
 * Toggles GameManager.opt_nighttime between 0 and 1 using left and right arrow objects, shows car1
 * for 0 or car2 for 1 on car_gui, and saves the value to PlayerPrefs. Start only shows the stored
 * value.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class change_time : UnityEngine.MonoBehaviour
{
	public UnityEngine.Texture2D car1;

	public UnityEngine.Texture2D car2;

	public UnityEngine.GUITexture car_gui;

	public UnityEngine.Transform time_time;

	public UnityEngine.Transform time_left;

	public UnityEngine.Transform time_right;

	public void Start()
	{
		int num = GameManager.opt_nighttime;
		if (num == 0)
		{
			car_gui.texture = car1;
		}
		else if (num == 1)
		{
			car_gui.texture = car2;
		}
	}

	public void OnMouseUp()
	{
		if (!GameManager.opt_gameoptions)
		{
			if (guiTexture.name == "time_left")
			{
				GameManager.opt_nighttime = checked(GameManager.opt_nighttime - 1);
			}
			if (guiTexture.name == "time_right")
			{
				GameManager.opt_nighttime = checked(GameManager.opt_nighttime + 1);
			}
			// With only two values, either arrow flips the setting: 0 - 1 = -1 wraps to 1, and 1 +
			// 1 = 2 wraps to 0.
			if (GameManager.opt_nighttime < 0)
			{
				GameManager.opt_nighttime = 1;
			}
			if (GameManager.opt_nighttime > 1)
			{
				GameManager.opt_nighttime = 0;
			}
			int num = GameManager.opt_nighttime;
			if (num == 0)
			{
				car_gui.texture = car1;
			}
			else if (num == 1)
			{
				car_gui.texture = car2;
			}
			PlayerPrefs.SetInt("opt_nighttime", GameManager.opt_nighttime);
		}
	}
}
