/*
 * Shakes this object sideways by moving its local x to plus and minus shakeRange on alternate
 * frames, then puts it back where it started.
 */
using UnityEngine;
using System.Collections;

//震屏
public class ShakeCamera : MonoBehaviour {

	public float shakeRange = 10f;
	public int shakeFrames = 6;
	private bool isShaking;

	public void shake(){
		// A call made during a shake is ignored, so begin is never taken from a position that is
		// already shifted.
		if (!isShaking) {
			StartCoroutine (shakeIt ());
		}
	}

	IEnumerator shakeIt(){
		isShaking = true;
		Vector3 begin = transform.localPosition;
		for (int i = 0; i < shakeFrames; i++) {
			float x = i % 2 == 0 ? shakeRange : -shakeRange;
			transform.localPosition = begin + new Vector3 (x, 0, 0);
			yield return null;
		}
		transform.localPosition = begin;
		isShaking = false;
	}
}
