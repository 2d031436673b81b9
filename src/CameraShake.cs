using UnityEngine;

/// <summary>
/// Shakes the camera for a short while. Unscaled time, because a crash slows time down.
/// </summary>
public class CameraShake : MonoBehaviour {
	public float _Duration = 0.5f;
	float _Timer;
	float _Amount;
	Vector3 _Offset;

	public void DoShake (float amount) {
		_Amount = amount;
		_Timer = _Duration;
	}

	void LateUpdate () {
		transform.localPosition = transform.localPosition - _Offset;
		_Offset = Vector3.zero;
		if(_Timer > 0){
			_Timer -= Time.unscaledDeltaTime;
			_Offset = new Vector3(Random.Range(-_Amount, _Amount), Random.Range(-_Amount, _Amount), 0);
			transform.localPosition = transform.localPosition + _Offset;
		}
	}
}
