/*
 * Sets up one level-select button. SetLevelNumber decides whether the level is locked and writes
 * its label, and LoadLevel asks MenuManager to load the level only when it is unlocked. In
 * local-save mode, the unlock limit and best time are read from PlayerPrefs straight away. In the
 * other mode, level 1 is always open and other levels open up to MenuManager's _LevelMax. Their
 * best time is appended later by GetBestScoreCallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonScript : MonoBehaviour {

	public int LevelName;
	Text _Text;

	bool LevelLocked=true;
	
	// Use this for initialization
	public void SetLevelNumber (int levelNumber) {

		_Text = GetComponentInChildren<Text>();
		LevelName = levelNumber;

		LevelLocked = true;
		if (Idnet.I.CurrentMode == Idnet.GameMode.LocalSave) {
			if(LevelName <= PlayerPrefs.GetInt("levelMax")){
				LevelLocked=false;
			}
			
			if(!LevelLocked){
				_Text.text = "Level "+LevelName;
				_Text.color = Color.white;
				if(PlayerPrefs.HasKey("Level"+LevelName+"Best")){
					TimeSpan t = TimeSpan.FromSeconds(PlayerPrefs.GetFloat("Level"+LevelName+"Best"));
					// Shows minutes:seconds:hundredths, so 83.456 s becomes 01:23:45.
					_Text.text+= " - "+string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds/10);
					_Text.color=Color.cyan;
				} else {
					_Text.text+=" - No Score";
				}
			} else {
				_Text.text = "Level "+LevelName+" - Locked";
				_Text.color = Color.red;
			}
		} else {
			_Text.text = "Loading";
			_Text.color = Color.red;
			if(LevelName == 1){	//start level
				LevelLocked=false;
				_Text.text = "Level "+LevelName;
				_Text.color = Color.white;
				Idnet.I.GetBestScore( "Level "+LevelName, GetBestScoreCallback);
			}
			else if(LevelName <= MenuManager.Instance._LevelMax){
				_Text.text = "Level "+LevelName;
				_Text.color = Color.white;
				LevelLocked=false;
				Idnet.I.GetBestScore( "Level "+LevelName, GetBestScoreCallback);
			}
			else if(_Text) {
				_Text.text = "Level "+LevelName+" - Locked";
				_Text.color = Color.red;
			}

		}
	}

	void GetBestScoreCallback( Exception exception ) {
		
		if( exception == null ) {
			if (Idnet.User.Current.BestScore > 0) {
				// The score is divided down to seconds, so 83456 becomes 83.456 and is shown as
				// 01:23:45.
				float splitTime = Idnet.User.Current.BestScore / 1000f;
				TimeSpan t = TimeSpan.FromSeconds(splitTime);
				if(_Text){
					_Text.text+= " - "+string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds/10);
					_Text.color=Color.cyan;
				}
			} else if(_Text){
				_Text.text+=" - No Score";
			}
		} else {
			// A failed lookup still labels the button as having no score.
			if(_Text)
				_Text.text+=" - No Score";
		}
		
	} 

	public void LoadLevel(){
		// The click sound plays even when the level is locked.
		MenuManager.Instance.PlayButtonSound();
		
		if(!LevelLocked){
			MenuManager.Instance.LoadLevel(LevelName);
		}
	}
}
