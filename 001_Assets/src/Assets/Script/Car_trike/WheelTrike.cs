/*
 * Rolls a trike wheel through Wheel's Roll and flags lost ground in its own static.
 */
using UnityEngine;

[System.Serializable]
public class WheelTrike : Wheel {
	
	public static new bool wheeloff = false;
	public new CarTrike car;
	
	public new void FixedUpdate(){
		wheeloff = !Roll(car.rigidbody, car.AddForceOnMotor);
	}
}
