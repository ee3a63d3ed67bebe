/*
 * Spins this object about its own up axis at 75 degrees per second, forever, in a per-frame
 * coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class bonus_1to41_Spinner : MonoBehaviour
{
	public void Start()
	{
		this.StartCoroutine_Auto(this.spinme());
	}

	public IEnumerator spinme()
	{
		while (true)
		{
			this.transform.Rotate(Vector3.up * Time.deltaTime * 75);
			yield return null;
		}
	}

	public void Main()
	{
	}
}
