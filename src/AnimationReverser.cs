/*
 * Plays the named clip backwards once at start, using speed -1 with its time set to the clip's
 * end.
 */
using UnityEngine;

public class AnimationReverser : MonoBehaviour {
	public string _ClipName;

	// Use this for initialization
	void Start () {
		GetComponent<Animation>()[_ClipName].speed = -1.0f;
		GetComponent<Animation>()[_ClipName].time = GetComponent<Animation>()[_ClipName].length;
		GetComponent<Animation>().Play(_ClipName);
	}
}
