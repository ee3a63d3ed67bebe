/*
 * Shuttles along local z forever between about -0.1 and 19.95, easing each leg and pausing 2 s at
 * each end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Platform_07 : MonoBehaviour
{
	private float smoothTime;

	public Platform_07 ()
	{
		smoothTime = 0.01f;
	}

	public IEnumerator move_platform ()
	{
		while (true) {
			while (transform.localPosition.z > -0.1038933f) {
				var position = transform.localPosition;
				// The step factor is deltaTime × smoothTime: if deltaTime is 0.02, the first step
				// covers 0.0002 of the remaining gap, and this rises as smoothTime accumulates.
				position.z = Mathf.Lerp (transform.localPosition.z, -0.1039f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				smoothTime += Time.deltaTime;
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (2f);
			smoothTime = 0.01f;
			while (transform.localPosition.z < 19.94774f) {
				var position = transform.localPosition;
				// 19.95 lies just past the 19.94774 stop value, so the loop can end.
				position.z = Mathf.Lerp (transform.localPosition.z, 19.95f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				smoothTime += Time.deltaTime;
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (2f);
			smoothTime = 0.01f;
		}
	}

	public IEnumerator Main ()
	{
		yield return StartCoroutine ("move_platform");
	}
}
