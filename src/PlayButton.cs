using UnityEngine;

/// <summary>
/// Records each run and plays the kept one back as a ghost. The kept run is the one that got
/// closest to the finish; MenuManager.DeleteCheckpoint clears it.
/// </summary>
public class PlayButton : MonoBehaviour {
	public InputVCR playbackCharacterPrefab;
	InputVCR _Recorder;
	InputVCR _Ghost;

	public void StartRecording () {
		if(Motorcycle_Controller.Instance == null) return;
		_Recorder = Motorcycle_Controller.Instance.body.AddComponent<InputVCR>();
		// A run resumed at a checkpoint records on from the checkpoint's time.
		_Recorder.Record(PlayerPrefs.GetFloat("currentTime"));
	}

	public void StopRecording () {
		if(Motorcycle_Controller.Instance == null || !_Recorder) return;
		_Recorder.Stop();
		GameObject finish = GameObject.FindGameObjectWithTag("Finish");
		if(finish != null){
			// Horizontal distance, as the HUD measures it.
			Vector3 posFin = finish.transform.position;
			posFin.y = 0;
			Vector3 posPla = Motorcycle_Controller.Instance.body.transform.position;
			posPla.y = 0;
			float distance = Vector3.Distance(posFin, posPla);
			if(!PlayerPrefs.HasKey("recording") || distance < PlayerPrefs.GetFloat("recording distance")){
				PlayerPrefs.SetString("recording", _Recorder.GetRecording());
				PlayerPrefs.SetFloat("recording distance", distance);
				PlayerPrefs.Save();
			}
		}
		_Recorder = null;
		if(_Ghost) Destroy(_Ghost.gameObject);
	}

	public void StartPlay () {
		if(_Ghost) Destroy(_Ghost.gameObject);
		if(Motorcycle_Controller.Instance == null || !playbackCharacterPrefab || !PlayerPrefs.HasKey("recording")) return;
		_Ghost = Instantiate(playbackCharacterPrefab);
		_Ghost.Play(PlayerPrefs.GetString("recording"), PlayerPrefs.GetFloat("currentTime"));
	}

	public void SavePlayTime () {
		if(Motorcycle_Controller.Instance == null || !_Recorder) return;
		PlayerPrefs.SetFloat("currentTime", _Recorder.currentTime);
		PlayerPrefs.Save();
	}
}
