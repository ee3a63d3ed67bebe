/*
 * Closes the application when the mouse is released over this object.
 */
using UnityEngine;

public class quit : MonoBehaviour {	
	
	public quit(){}
	
	public void OnMouseUp(){
		Application.Quit(); 
	}
}
