/*
 * On mouse release, loads the _Quit scene unless game options are open.
 */
using UnityEngine;

public class quitscreen : MonoBehaviour {
	
	public quitscreen(){}

	
	public void OnMouseUp(){
		if (!GameManager.opt_gameoptions) { Application.LoadLevel("_Quit"); }
	}
}
