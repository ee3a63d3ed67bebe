/// <summary>
/// Each LateUpdate places the camera behind the static target. Its yaw and height ease toward the
/// target's by the damping rates times deltaTime. The camera then stands distance back along that
/// yaw and looks at the target.
/// </summary>
[System.Serializable()]
public class SmoothFollow : UnityEngine.MonoBehaviour
{
	public static UnityEngine.Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	
	public virtual void LateUpdate()
	{
		if (!target)
		{
			return;
		}
		// After a teleport the camera goes straight to its place, rather than sweeping across the level, and the teleport ends.
		bool teleported = GameManager.teleportingCam;
		float angle = teleported ? target.eulerAngles.y : UnityEngine.Mathf.LerpAngle(this.transform.eulerAngles.y, target.eulerAngles.y, this.rotationDamping * UnityEngine.Time.deltaTime);
		float y = teleported ? target.position.y + this.height : UnityEngine.Mathf.Lerp(this.transform.position.y, target.position.y + this.height, this.heightDamping * UnityEngine.Time.deltaTime);
		// A yaw of 90 with distance 10 puts the camera 10 units toward -x of the target; the eased
		// height then replaces y.
		UnityEngine.Vector3 pos = target.position - (UnityEngine.Quaternion.Euler(0, angle, 0) * UnityEngine.Vector3.forward) * this.distance;
		pos.y = y;
		this.transform.position = pos;
		this.transform.LookAt(target);
		if (teleported)
		{
			GameManager.teleporting = GameManager.teleportingCam = false;
		}
	}
}
