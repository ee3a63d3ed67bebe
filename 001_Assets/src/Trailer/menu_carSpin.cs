/*
 * Each frame, turns this object 25 degrees per second about its local up axis, storing the angle
 * in GameManager.car_spin.
 */
using UnityEngine;

public class menu_carSpin : MonoBehaviour {
	
	public menu_carSpin(){}
	
	public void Update () {
		transform.rotation = GameManager.car_spin; 
		transform.Rotate (Vector3.up * Time.deltaTime * 25.00f); 
		GameManager.car_spin = transform.rotation; 
	}
}
