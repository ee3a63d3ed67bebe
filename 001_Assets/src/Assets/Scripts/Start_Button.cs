/*
 * Clicking this object starts a game in "crazy" mode. It resets GameManager's scores, timers,
 * flags and power-up settings to fresh values, marks the game running, then loads the day or night
 * level. These are shared static fields that survive scene loads, so without the reset, values
 * from a previous run would carry into the new scene.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Start_Button : UnityEngine.MonoBehaviour
{
	public void OnMouseUp()
	{
		// Nothing happens while GameManager.opt_gameoptions is true.
		if (!GameManager.opt_gameoptions)
		{
			GameManager.rotScore = 0;
			GameManager.bonScore = 0;
			GameManager.bon100 = 0;
			GameManager.bon500 = 0;
			GameManager.bon5000 = 0;
			GameManager.bubbleScore = 0;
			GameManager.bubbleCount = 0;
			GameManager.hangTime = 0;
			GameManager.hangTimeA = 0;
			GameManager.hangTimeI = 0;
			GameManager.gameTimer = 0;
			GameManager.superSpin = 0;
			GameManager.pausing = false;
			GameManager.colliding = false;
			GameManager.jumping = false;
			GameManager.resetting = false;
			GameManager.teleporting = false;
			GameManager.teleportingCam = false;
			GameManager.mirroring = false;
			GameManager.wheelsoff = 0;
			// countdowntogo starts at 3, nitro at 1, nitroTime at 50 and teleports at 3.
			GameManager.countdowntogo = 3f;
			GameManager.gameRunning = false;
			GameManager.speedoRPM = 0f;
			GameManager.camcolliding = 0;
			GameManager.nitro = 1f;
			GameManager.nitroTime = 50f;
			GameManager.nitroEnabled = false;
			GameManager.mirrorEnabled = false;
			GameManager.superjumpEnabled = false;
			GameManager.teleportEnabled = false;
			GameManager.teleports = 3;
			GameManager.car_spin = UnityEngine.Quaternion.identity;
			GameManager.can_start = false;
			GameManager.flying = false;
			GameManager.camcolliding = 0;
			GameManager.gameMode = "crazy";
			GameManager.gameTimer = 0f;
			GameManager.gameRunning = true;
			// Any nonzero opt_nighttime picks "_Level1_Night"; 0 picks "_Level1".
			if (GameManager.opt_nighttime != 0)
			{
				UnityEngine.Application.LoadLevel("_Level1_Night");
			}
			else
			{
				UnityEngine.Application.LoadLevel("_Level1");
			}
		}
	}
}
