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
		float angle = UnityEngine.Mathf.LerpAngle(this.transform.eulerAngles.y, target.eulerAngles.y, this.rotationDamping * UnityEngine.Time.deltaTime);
		float y = UnityEngine.Mathf.Lerp(this.transform.position.y, target.position.y + this.height, this.heightDamping * UnityEngine.Time.deltaTime);
		UnityEngine.Vector3 pos = target.position - (UnityEngine.Quaternion.Euler(0, angle, 0) * UnityEngine.Vector3.forward) * this.distance;
		pos.y = y;
		this.transform.position = pos;
		this.transform.LookAt(target);
	}
}
