/*
 * Replays the animation every _TimerMax seconds, counting down in FixedUpdate, so the first play
 * comes one full period after Start.
 */
using UnityEngine;

public class FlipperController : MonoBehaviour {
	
	float _Timer;

	public float _TimerMax = 3f;

	// Use this for initialization
	void Start () {
		_Timer = _TimerMax;
	}
	
	void FixedUpdate () {
		_Timer -= Time.fixedDeltaTime;
		if(_Timer <= 0){
			GetComponent<Animation>().Play();
			_Timer = _TimerMax;
		}
	}
}
