/*
 * At startup, when bonuses are disabled, swaps in the no-bonus icon and deactivates the three
 * bonus child objects.
 */
using UnityEngine;

[System.Serializable]
public class topIcons : MonoBehaviour {

	public Texture2D top_noBonus;

	public void Start () {
		if(GameManager.opt_gamebonus == false) {
			guiTexture.texture = top_noBonus;
			transform.Find("bon100").gameObject.active = false;
			transform.Find("bon500").gameObject.active = false;
			transform.Find("bon5000").gameObject.active = false;
		}
	}
}
