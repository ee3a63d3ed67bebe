/*
 * Moves the object back and forth between two local positions forever, pausing 1 s at each end; x
 * alone decides when a leg ends.
 */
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
			// The targets sit just beyond their stop values (0.2507 against 0.2505111, and -36.35
			// against -36.34526), so the easing x actually passes them; y and z end near their
			// targets but not exactly on them.
			while (transform.localPosition.x < 0.2505111f) {
				var position = transform.localPosition;
				// x, y and z use the same t, so each step covers the same fraction of the
				// remaining distance on every axis, and the path is a straight line.
				position.x = Mathf.Lerp (transform.localPosition.x, 0.2507f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				position = transform.localPosition;
				position.y = Mathf.Lerp (transform.localPosition.y, -0.3872718f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				position = transform.localPosition;
				position.z = Mathf.Lerp (transform.localPosition.z, -0.03567886f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				smoothTime += Time.deltaTime;
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (1f);
			smoothTime = 0.01f;
			while (transform.localPosition.x > -36.34526f) {
				var position = transform.localPosition;
				position.x = Mathf.Lerp (transform.localPosition.x, -36.35f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				position = transform.localPosition;
				position.y = Mathf.Lerp (transform.localPosition.y, -0.09040442f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				position = transform.localPosition;
				position.z = Mathf.Lerp (transform.localPosition.z, -10.0137f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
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
