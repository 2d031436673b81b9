/*
 * Trigger on the rider's body that ends a run. If it touches a Finish-tagged collider while the
 * rider has not crashed, it stops control, freezes the rear wheel's rotation and tells MenuManager
 * the level is finished. Touching an Untagged or Ground collider stops that collider's animation
 * and reports a crash. The static finish flag is shared by all instances, and once set it blocks
 * any further handling; Start clears it.
 */
using UnityEngine;
using System.Collections;

public class BodyTrigger : MonoBehaviour {
	bool nextLevel;
	
	void Start (){
		finish = false;
		if(transform.parent.GetComponent<Collider>()){
			// Keeps this trigger from colliding with the parent's own collider.
			Physics.IgnoreCollision(GetComponent<Collider>(), transform.parent.GetComponent<Collider>());
		}
		
	}
	
	public GameObject prefabInGameMenu;
	public static bool finish = false;

	GameObject mobileControlsManager;
	void OnTriggerEnter(Collider collider){
		if(finish) return;
		
		if(collider.gameObject.tag == "Finish" && Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash){ //Finish trigger
			finish = true;
			
			Motorcycle_Controller.Instance.isControllable = false;
			
			Motorcycle_Controller con = transform.root.GetComponentInChildren<Motorcycle_Controller>();
					con.rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
			
			MenuManager.Instance.Finished();
		}
		else if(collider.gameObject.tag == "Untagged" || collider.gameObject.tag == "Ground"){ //Terrain crash trigger
			if(collider.GetComponent<Animation>()){
				collider.GetComponent<Animation>().Stop();
			}
					
			
			if(Motorcycle_Controller.Instance != null && !Motorcycle_Controller.Instance.crash){
				Debug.Log("Crashed with "+collider.gameObject.name);
				Motorcycle_Controller.Instance.Crashed();
			}
		}
	}
	
	IEnumerator DisableGUI(){
		yield return new WaitForEndOfFrame();
		GameObject g= GameObject.Find("InGameGUI");
		if(g!=null)
			g.SetActive(false);
		
	}

	
}
