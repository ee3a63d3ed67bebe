/*
 * Plays the intro movie and its audio together, then reveals a demo object and two buttons. A
 * coroutine polls until the audio stops, waits levelLoadDelay seconds, and sets countdown to 1.
 * OnGUI draws the buttons only while countdown is positive. Holding the mouse button, Enter,
 * Return or Escape skips ahead by doing the same reveal at once.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class PlayIntroMovie : MonoBehaviour
{
	public string levelToLoad;
	public float levelLoadDelay;
	public GUITexture demo;
	public int countdown;

	public void Start()
	{
		((MovieTexture)this.guiTexture.texture).Play();
		base.audio.Play();
		this.StartCoroutine_Auto(this.WaitForAudioToFinish());
	}

	public void Update()
	{
		if (Input.GetKey("mouse 0"))
		{
			// Stopping the audio also ends the coroutine's wait loop, so after levelLoadDelay it
			// repeats the same reveal with no further effect.
			this.countdown = 1;
			this.demo.gameObject.active = true;
			base.audio.Stop();
		}
		if (Input.GetKey("enter"))
		{
			this.countdown = 1;
			this.demo.gameObject.active = true;
			base.audio.Stop();
		}
		if (Input.GetKey("return"))
		{
			this.countdown = 1;
			this.demo.gameObject.active = true;
			base.audio.Stop();
		}
		if (Input.GetKey("escape"))
		{
			this.countdown = 1;
			this.demo.gameObject.active = true;
			base.audio.Stop();
		}
	}

	public void OnGUI()
	{
		// Nothing here sets countdown above 1, so any positive value just means the reveal has
		// happened.
		if (this.countdown > 0)
		{
			if (GUI.Button(new Rect(Screen.width / 2 - 150, Screen.height - 60, 100f, 30f), "Lets Go!"))
			{
				Application.LoadLevel(this.levelToLoad);
			}
			if (GUI.Button(new Rect(Screen.width / 2, Screen.height - 60, 180f, 30f), "Northwind Studio Website"))
			{
				Application.OpenURL("http://northwind-studio.example/");
			}
		}
	}

	public IEnumerator WaitForAudioToFinish()
	{
		while (this.audio.isPlaying)
		{
			yield return null;
		}
		yield return new WaitForSeconds(this.levelLoadDelay);
		this.countdown = 1;
		this.demo.gameObject.active = true;
		yield break;
	}

	public void Main()
	{
	}
}
