/*
 * Caps the absolute speed at 100, shows it as three zero-padded digits, and selects gauge texture
 * speed/2 (0–50).
 */
using UnityEngine;

[System.Serializable]
public class speedoManager : MonoBehaviour {

	public GUIText speedotxt;
	public Texture2D[] speedo;
	
	public void Update () {
		int speed = (int)Mathf.Abs(GameManager.speedoRPM);
		if(speed>100) speed = 100;
		
		speedotxt.text = speed.ToString().PadLeft(3,'0');

			int sp = speed/2;
			guiTexture.texture = speedo[sp];
	}

}
