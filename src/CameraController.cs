/*
 * Drives the chase camera, which is exposed through the static Instance set in Awake. ResetCamera
 * jumps straight to a fixed offset from a new target, because lerp and slerp factors of 1 reach
 * the end value. Each LateUpdate with a target either holds the main camera in a fixed
 * orthographic overview, or eases it toward the point on _CameraSpline nearest the target. In the
 * spline case it turns to look slightly ahead of the target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public static CameraController Instance;
	public Transform target;
	public bool isOverview;
	Transform _Transform;
	float distance = 8.0f;
	float height = 5.0f;
	float heightDamping = 2.0f;
	float rotationDamping = 3.0f;

	public Spline _CameraSpline;
	
	void Awake(){
		Instance = this;
		_Transform = transform;
	}


	public void ResetCamera(Transform t){
		target = t;
		transform.position = Vector3.Lerp(transform.position, target.position + new Vector3 (1f, 2f, -8f), 1f);
		Quaternion targetRotation = Quaternion.LookRotation(target.position + new Vector3 (1f, 0f, 0f) - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 1f);
	}

	void LateUpdate () {

		if(!target) return;

		if(isOverview){
			Camera.main.orthographic = true;
			Camera.main.orthographicSize = 40;
			Camera.main.farClipPlane = 500;
			
			Camera.main.transform.position = new Vector3 (-164, 48.4f, -16.2f);
			Camera.main.transform.rotation = Quaternion.Euler(15,77,8);
		}
		else if(_CameraSpline){
			float param = _CameraSpline.GetClosestPointParam(target.position, 5);
			Vector3 desired = _CameraSpline.GetPositionOnSpline(param);
			float dist = Vector3.Distance(desired, _Transform.position);
			// Lerp rate rises as the camera gets closer: dist 0 gives 5 and dist 1 gives 4, while
			// dist 3 or more clamps to 2.5.
			_Transform.position = Vector3.Lerp(_Transform.position, desired, Time.deltaTime * Mathf.Clamp(5f-dist, 2.5f, 5f));

			Quaternion targetRotation = Quaternion.LookRotation(target.position + new Vector3 (2f, 0f, 0f) - _Transform.position);
			_Transform.rotation = Quaternion.Slerp(_Transform.rotation, targetRotation, Time.deltaTime*rotationDamping);
		}

	}
}
