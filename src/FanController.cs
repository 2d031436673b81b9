/*
 * While a Player-tagged body stays in the trigger, pushes its rigidbody along this object's up
 * axis.
 */
using UnityEngine;

public class FanController : MonoBehaviour {
	public float _Strength = 10f;

	void OnTriggerStay (Collider other) {
		if(other.tag == "Player" ){
			other.GetComponent<Rigidbody>().AddForce(transform.up*_Strength*Time.deltaTime, ForceMode.Force);
		}
	}
}
