/*
 * Marks a checkpoint when the player passes it and saves progress. Awake resizes the box trigger
 * to 1×100×10 and caches the child road sign. A Player-tagged enter is ignored if MenuManager is
 * missing or reports a crash. Otherwise Activate shows the sign message and flame. The
 * checkpoint's name and the current level time are then stored under level-numbered keys, either
 * in PlayerPrefs or posted through Idnet depending on the mode, and play time is saved.
 */
using UnityEngine;
using ElectronicRoadSign;

public class CheckPointController : MonoBehaviour {
	public GameObject _Flame;
	public ElectronicRoadSignScript _ElectronicRoadSign;

	// Use this for initialization
	void Awake () {
		GetComponent<BoxCollider>().size = new Vector3(1,100,10);
		_ElectronicRoadSign = GetComponentInChildren<ElectronicRoadSignScript>();
	}

	void OnTriggerEnter(Collider other){
		if(MenuManager.Instance == null || MenuManager.Instance._Crashed)
			return;
		
		if(other.CompareTag("Player")){
			
			Activate();
			
			if (Idnet.I.CurrentMode == Idnet.GameMode.LocalSave) {
				PlayerPrefs.SetString("CheckPoint"+MenuManager.Instance._LevelNumber, gameObject.name);
				PlayerPrefs.SetFloat("CheckPointTime"+MenuManager.Instance._LevelNumber, MenuManager.Instance._LevelTimer);
				PlayerPrefs.Save ();
			} else {
				Idnet.I.Post("CheckPoint"+MenuManager.Instance._LevelNumber, gameObject.name);
				Idnet.I.Post("CheckPointTime"+MenuManager.Instance._LevelNumber, MenuManager.Instance._LevelTimer);
			}
			
			MenuManager.Instance._PlayButton.SavePlayTime();
		}
	}

	public void Activate(){
		if(_ElectronicRoadSign!=null)
			_ElectronicRoadSign.MessageText = "check point active";
		if(_Flame!=null)
			_Flame.SetActive(true);
	}

}
