/*
 * Shuttles the object along local z forever: it eases to about -10.01, waits 2 s, eases back to 0,
 * and waits 2 s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Platform_04 : MonoBehaviour
{
	private float smoothTime;

	public Platform_04 ()
	{
		smoothTime = 0.01f;
	}

	public IEnumerator move_platform ()
	{
		while (true) {
			while (transform.localPosition.z > -10.01181f) {
				var position = transform.localPosition;
				// The target -10.012 lies past the -10.01181 stop value, so the Lerp, which only
				// approaches its target, does cross it; smoothTime grows each step, which speeds
				// up the ease.
				position.z = Mathf.Lerp (transform.localPosition.z, -10.012f, Time.deltaTime * smoothTime);
				transform.localPosition = position;
				smoothTime += Time.deltaTime;
				yield return new WaitForFixedUpdate ();
			}
			yield return new WaitForSeconds (2f);
			// Reset so each leg starts slow.
			smoothTime = 0.01f;
			while (transform.localPosition.z < 0) {
				var position = transform.localPosition;
				position.z = Mathf.Lerp (transform.localPosition.z, 0.01f, Time.deltaTime * smoothTime);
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
