/*
 * Stops the animation at start and sets the named clip's speed. When _Reverse is set, the speed is
 * negated and the clip starts from its end. It then waits _Delay seconds and plays that clip.
 */
using UnityEngine;
using System.Collections;

public class AnimationMod : MonoBehaviour {
	public string _ClipName;
	public bool _Reverse;
	public float _Delay;
	public float _Speed = 1f;

	// Use this for initialization
	IEnumerator Start () {
		GetComponent<Animation>().Stop();

		if(_Reverse){
			GetComponent<Animation>()[_ClipName].speed = -_Speed;
			GetComponent<Animation>()[_ClipName].time = GetComponent<Animation>()[_ClipName].length;
		}else{
			GetComponent<Animation>()[_ClipName].speed = _Speed;
		}

		yield return new WaitForSeconds(_Delay);

		GetComponent<Animation>().Play(_ClipName);
	}
}
