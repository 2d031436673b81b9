using UnityEngine;

/// <summary>
/// Hides its children until the player enters the trigger, then shows them once.
/// </summary>
public class ActivateOnTrigger : MonoBehaviour {
	public Transform[] _ObjectsToEnable;

	bool _HasTriggered;

	// Use this for initialization
	void OnEnable () {
		// This overwrites any inspector list. The result includes this object's own transform, and
		// children already inactive are not found, so they are never shown later.
		_ObjectsToEnable = gameObject.GetComponentsInChildren<Transform>();

		foreach(Transform t in _ObjectsToEnable){
			if(t != transform) t.gameObject.SetActive(false);
		}
	}
	
	// figure out when the player triggers this thing
	void OnTriggerEnter(Collider other){
		// Not reset on re-enable, so the reveal happens once per component.
		if(_HasTriggered) return;

		if(other.tag == "Player"){
			_HasTriggered = true;

			//enable all the stuff
			foreach(Transform t in _ObjectsToEnable){
				if(t != transform) t.gameObject.SetActive(true);
			}
		}
	}
}
