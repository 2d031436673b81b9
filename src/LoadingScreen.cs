/*
 * Start stores a flag in PlayerPrefs based on the page URL, then loads the scene at _LevelIndex
 * asynchronously. It updates the label with the whole-number percent progress each frame until
 * loading is done. The three button methods each open an external store page.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour {
	public Text _LoadingLabel;
	public int _LevelIndex = 1;
	public string locktoSite = "www.kongregate.com" ;
    
	IEnumerator Start () {
		string _url  = Application.absoluteURL;
		string[] _urlParts = _url.Split('/');
		// Stores 0 when the text before the first slash equals locktoSite, and 1 otherwise.
		if(_urlParts[0] == locktoSite){
            PlayerPrefs.SetInt("pirate", 0);	
		} else {
            PlayerPrefs.SetInt("pirate", 1);
		}
    
		PlayerPrefs.Save();
		AsyncOperation async = Application.LoadLevelAsync(_LevelIndex);
		
		while (!async.isDone) {
			_LoadingLabel.text = "LOADING\n"+Mathf.RoundToInt(async.progress*100.0f) + " %";
			yield return new WaitForEndOfFrame();
		}
		yield return async;
	}
	

	public void COGGButton () {
		Application.OpenURL("http://www.appstore.com/ObnoNor");
	}

	public void AppStoreButton () {
		Application.OpenURL("http://www.appstore.com/ATVIndustrial");
	}

	public void GooglePlayButton () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.elvazo.quadbike3d");
	}
}
