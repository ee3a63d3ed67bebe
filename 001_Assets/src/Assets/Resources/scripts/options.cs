/*
 * Releasing the mouse over this object turns on the game-options flag.
 */
using UnityEngine;

[System.Serializable]
public class options : MonoBehaviour {

	public void OnMouseUp() {
	 	if(GameManager.opt_gameoptions==false) GameManager.opt_gameoptions = true;
	}
}
