/*
 * When a Player-tagged collider enters the trigger, gives its parent Motorcycle_Controller a boost
 * of _Amount.
 */
using UnityEngine;

public class Booster : MonoBehaviour {
	public float _Amount = 1.5f;
	
	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player"){
			Motorcycle_Controller controller = other.GetComponentInParent<Motorcycle_Controller>();
			if(controller != null){
				controller.Boost(_Amount);
				Debug.Log("boost");
			}
		}
	}
}
