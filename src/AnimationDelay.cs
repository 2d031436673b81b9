/*
 * Holds the object's Animation stopped at start, then plays it after _Delay seconds.
 */
using UnityEngine;
using System.Collections;

public class AnimationDelay : MonoBehaviour {
	public float _Delay;

	IEnumerator Start () {
		GetComponent<Animation>().Stop();

		yield return new WaitForSeconds(_Delay);

		GetComponent<Animation>().Play();
	}
}
