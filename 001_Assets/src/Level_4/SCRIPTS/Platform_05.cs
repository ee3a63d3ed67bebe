using UnityEngine;
using System.Collections;

[System.Serializable]
public class Platform_05 : MonoBehaviour
{
	private float smoothTime;

	public Platform_05 ()
	{
		smoothTime = 0.01f;
	}

	public IEnumerator move_platform ()
	{
		while (true) {
			while (transform.localPosition.x < 0.2505111f) {
				var yy2 = Mathf.Lerp (transform.localPosition.x, 0.2507f, Time.deltaTime * smoothTime);
				var vector2 = transform.localPosition;
				vector2.x = yy2;
				transform.localPosition = vector2;
				yy2 = Mathf.Lerp (transform.localPosition.y, (0.3872718f * -1), Time.deltaTime * smoothTime);
				vector2 = transform.localPosition;
				vector2.y = yy2;
				transform.localPosition = vector2;
				yy2 = Mathf.Lerp (transform.localPosition.z, (0.03567886f * -1), Time.deltaTime * smoothTime);
				vector2 = transform.localPosition;
				vector2.z = yy2;
				transform.localPosition = vector2;
				smoothTime += Time.deltaTime;
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (1f);
			smoothTime = 0.01f;
			while (transform.localPosition.x > (36.34526f * -1)) {
				var yy2 = Mathf.Lerp (transform.localPosition.x, (36.35f * -1), Time.deltaTime * smoothTime);
				var vector2 = transform.localPosition;
				vector2.x = yy2;
				transform.localPosition = vector2;
				yy2 = Mathf.Lerp (transform.localPosition.y, (0.09040442f * -1), Time.deltaTime * smoothTime);
				vector2 = transform.localPosition;
				vector2.y = yy2;
				transform.localPosition = vector2;
				yy2 = Mathf.Lerp (transform.localPosition.z, (10.0137f * -1), Time.deltaTime * smoothTime);
				vector2 = transform.localPosition;
				vector2.z = yy2;
				transform.localPosition = vector2;
				smoothTime += Time.deltaTime;
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (1f);
			smoothTime = 0.01f;
		}
	}

	public IEnumerator Main ()
	{
		yield return StartCoroutine ("move_platform");
	}
}
