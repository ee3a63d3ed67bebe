/*
 * Shows an averaged frame rate on the required GUIText, refreshed every updateInterval seconds
 * while not paused. Visibility follows GameManager.opt_fps on every frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(UnityEngine.GUIText))]
public class fps : UnityEngine.MonoBehaviour
{
	public float updateInterval;

	private float accum;

	private int frames;

	private float timeleft;

	public fps()
	{
		updateInterval = 0.5f;
		accum = 0f;
		frames = 0;
	}

	public void Start() => timeleft = updateInterval;

	public void Update()
	{
		guiText.enabled = GameManager.opt_fps;
		if (!GameManager.pausing)
		{
			timeleft -= UnityEngine.Time.deltaTime;
			// timeScale / deltaTime is the rate for one frame. For example, at timeScale 1, 30
			// frames with deltaTime 1/60 sum to 1800, and 1800 / 30 shows 60.
			accum += UnityEngine.Time.timeScale / UnityEngine.Time.deltaTime;
			frames = checked(frames + 1);
			if (!(timeleft > 0f))
			{
				guiText.text = (accum / frames).ToString("f0");
				timeleft = updateInterval;
				accum = 0f;
				frames = 0;
			}
		}
	}
}
