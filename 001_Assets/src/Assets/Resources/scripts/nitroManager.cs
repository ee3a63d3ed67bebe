/*
 * Each frame while nitro is enabled, holding the nitro button drains nitroTime and sets a 2.5
 * multiplier. Otherwise nitroTime refills toward 50 and the multiplier is set to 1.
 */
using UnityEngine;

[System.Serializable]
public class nitroManager : MonoBehaviour {
		
	public Texture2D[] nitro;
	
	public void Start () {
		guiTexture.enabled = false;
		GameManager.nitroEnabled = false;
	}
	
	public void Update () {
		if(GameManager.nitroEnabled) {
			if(!guiTexture.enabled) guiTexture.enabled = true;
				if(GameManager.nitroTime>0) {
					if(Input.GetButton("nitro")) {
								GameManager.nitroTime -= Time.deltaTime*20;
								GameManager.nitro = 2.5f;	
					} else {
								if(GameManager.nitroTime<50) GameManager.nitroTime += Time.deltaTime*2;
								GameManager.nitro = 1f;	
					}
				} else {
							if(GameManager.nitroTime<50) GameManager.nitroTime += Time.deltaTime;
							GameManager.nitro = 1f;	
				}
			
			// Truncating and clamping at zero means the texture array must cover indices 0 through
			// 50.
			int n = (int)GameManager.nitroTime;
			if(n<0) n = 0;
			guiTexture.texture = nitro[n];
		}
	}
}
