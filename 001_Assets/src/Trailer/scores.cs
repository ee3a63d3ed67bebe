/*
 * On mouse release, loads the _Scores scene unless game options are open.
 */
using UnityEngine;

public class scores : MonoBehaviour {
	
	public scores(){}

	public void OnMouseUp(){
		if (!GameManager.opt_gameoptions) { Application.LoadLevel("_Scores"); }
	}
}
