/*
 * Drives the bike each physics step from its public flags. Awake publishes the instance and locks
 * both wheels, and Start aims the camera at the body. FixedUpdate turns the flags into torque and
 * spin changes unless the bike is uncontrollable or crashed. Boost and Crashed are called from
 * outside and report to MenuManager.
 */
using UnityEngine;

/// <summary>
/// Drives the bike from the flags MenuManager sets: the rear wheel turns, the body leans.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour {
	/// <summary>
	/// Set by whichever controller woke last. Play and PlayButton reach the bike through it.
	/// </summary>
	public static Motorcycle_Controller Instance;
	public GameObject body;
	public GameObject frontWheel;
	public GameObject rearWheel;
	public bool accelerate;
	public bool brake;
	public bool left;
	public bool right;
	public bool leftORright;
	public bool crash;
	public bool isControllable = true;
	public float _Torque = 30f;
	public float _LeanTorque = 10f;

	void Awake () {
		Instance = this;
		// The wheels stay frozen through the countdown, until UnFreezeWheels at GO.
		frontWheel.GetComponent<Rigidbody>().freezeRotation = true;
		rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
	}

	void Start () {
		CameraController.Instance.ResetCamera(body.transform);
	}

	public void UnFreezeWheels () {
		frontWheel.GetComponent<Rigidbody>().freezeRotation = false;
		rearWheel.GetComponent<Rigidbody>().freezeRotation = false;
	}

	void FixedUpdate () {
		// After Crashed, no flag has any effect.
		if(!isControllable || crash) return;

		Rigidbody bodyRigidbody = body.GetComponent<Rigidbody>();
		if(accelerate){
			rearWheel.GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, -_Torque));
		}
		if(brake){
			// Braking clears both wheels' spin every step while the flag stays set.
			frontWheel.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			rearWheel.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		}
		// Left leans back, right leans forward.
		if(left){
			bodyRigidbody.AddTorque(new Vector3(0, 0, _LeanTorque));
		}
		if(right){
			bodyRigidbody.AddTorque(new Vector3(0, 0, -_LeanTorque));
		}
		if(!leftORright){
			// With neither lean held, spin decays by a tenth each step, for example 2 to 1.8
			// rad/s.
			bodyRigidbody.angularVelocity = bodyRigidbody.angularVelocity * 0.9f;
		}
	}

	public void Boost (float amount) {
		Rigidbody bodyRigidbody = body.GetComponent<Rigidbody>();
		// The velocity is scaled, not added to. An amount of 1.5 turns 10 into 15, and 0 stops the
		// body.
		bodyRigidbody.velocity = bodyRigidbody.velocity * amount;
		MenuManager.Instance.PlayBoostSound();
	}

	public void Crashed () {
		// Both flags are set before MenuManager hears of the crash, so the next FixedUpdate
		// already skips input.
		crash = true;
		isControllable = false;
		MenuManager.Instance.Crashed();
	}
}
