/*
 * Each LateUpdate restores the local position captured in Start, undoing any movement made earlier
 * that frame.
 */
using UnityEngine;

public class LimbStretchHack : MonoBehaviour {
	Vector3 startPosition;
	Transform _Transform;
	public void Start(){
		startPosition = transform.localPosition;
		_Transform = transform;
	}

	public void LateUpdate(){
		_Transform.localPosition = startPosition;
	}
}
