/*
 * Shuttles along local z forever between about -9.99 and 0, easing each leg and pausing 2 s at
 * each end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Platform_06 : MonoBehaviour
{
	private float smoothTime;

	public Platform_06 ()
	{
		smoothTime = 0.01f;
	}

	public IEnumerator move_platform ()
	{
		while (true) {
			while (transform.localPosition.z > -9.992113f) {
				var position = transform.localPosition;
				// Aiming at -9.993, just past the -9.992113 stop value, lets the Lerp, which only
				// approaches its target, end the loop; a growing smoothTime raises t each step.
				position.z = Mathf.Lerp (transform.localPosition.z, -9.993f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				smoothTime += Time.deltaTime;
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (2f);
			// Reset so the return leg also starts slow.
			smoothTime = 0.01f;
			while (transform.localPosition.z < -0.004976273f) {
				var position = transform.localPosition;
				position.z = Mathf.Lerp (transform.localPosition.z, -0.0048f, Time.deltaTime * smoothTime);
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
