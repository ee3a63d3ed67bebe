using System;
using UnityEngine;
[Serializable()]
public class Wheel : MonoBehaviour {
	public static bool wheeloff = false;
	public Car car;
	public bool driven = false;
	public float speed = 0.000f;
	public float radius = 0.400f;
	public float suspensionTravel = 0.200f;
	public float spring = 200.000f;
	public float damper = 20.000f;
	public float grip = 20.000f;
	public float traction = 5.000f;

	public void FixedUpdate() {
		wheeloff = !Roll(car.rigidbody, car.AddForceOnMotor);
	}

	// Casts a ray down from the wheel: on ground within reach it holds the body up there (a spring), keeps it from
	// sliding sideways and, when driven, pushes it along the wheel's forward direction toward speed (times the nitro's
	// boost), handing the ground's reaction back to the motor. Returns whether the wheel met ground.
	protected bool Roll(Rigidbody body, Action<float> motor) {
		Vector3 up = body.transform.up;
		float reach = 2 * radius + suspensionTravel;
		RaycastHit hit;
		if (!Physics.Raycast(transform.position + up * radius, -up, out hit, reach)) {
			return false;
		}
		float share = body.mass / 4;
		Vector3 pointVelocity = body.GetPointVelocity(hit.point);
		float load = Mathf.Max(0.000f, (reach - hit.distance) * spring - Vector3.Dot(pointVelocity, up) * damper);
		body.AddForceAtPosition(hit.normal * load * share, hit.point);
		Vector3 side = transform.right;
		body.AddForceAtPosition(side * (-Vector3.Dot(pointVelocity, side) * grip * share), hit.point);
		if (driven) {
			Vector3 forward = (transform.forward - hit.normal * Vector3.Dot(transform.forward, hit.normal)).normalized;
			float slip = (speed * GameManager.nitro - Vector3.Dot(pointVelocity, forward)) * traction * Time.fixedDeltaTime;
			body.AddForceAtPosition(forward * (slip * share / Time.fixedDeltaTime), hit.point);
			motor(-slip);
		}
		return true;
	}
}
