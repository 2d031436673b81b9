/*
 * Runs the menus, level loading and in-race HUD of a trials racing game as one MonoBehaviour that
 * other code reaches through the static Instance. Awake starts the Idnet session and, unless the
 * domain is blacklisted, tries an automatic login. The player then picks local or online saves,
 * which sets Idnet.I.CurrentMode and decides whether levelMax, per-level checkpoints and best
 * times live in PlayerPrefs or in Idnet key storage. LoadLevel clears the old player and level,
 * loads a numbered level prefab from Resources, spawns the vehicle at a saved checkpoint or the
 * start, then counts down and shows the HUD. While the HUD is up, Update turns keys into
 * Motorcycle_Controller flags and advances the race timer, and Crashed and Finished switch to the
 * crash or win screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;

/// <summary>
/// Needs a PlayButton component on the same GameObject, since Start fetches it with GetComponent.
/// Instance points to whichever MenuManager ran Awake last.
/// </summary>
public class MenuManager : MonoBehaviour
{

	/// <summary>
	/// Hides the four social and more-games buttons and resets level state before Start runs. Idnet
	/// is initialised with the app id chosen by _GameName, so _IDNetIds needs an entry for that
	/// value. The Protection callback checks the blacklist or tries auto-login only when it
	/// receives no exception.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		_FBButton.SetActive (false);
		_MoreGamesButton.SetActive (false);
		_FBButton2.SetActive (false);
		_MoreGamesButton2.SetActive (false);
		_LevelMax = 0;
		_LevelNumber = 1;
		Idnet.I.Initialize (_IDNetIds [(int)_GameName], false);
		Idnet.I.Protection (protectionException => {
			//Called when the script has done its initialization. You may throw an exception so you can deal with any online loading issue (internet is off, Website is blacklisted and so on...)
			if (protectionException == null) {
				//Check to see whether website was explicitely "blacklisted" on id.net.
				if (Idnet.I.IsBlacklisted) {
					//This game cannot be fully played because the domain name is blacklisted on Y8 website and does not have a license. Here, disable the game so it does not get played.
					_MainMenu.SetActive (false);
					_BlackListPanel.SetActive (true);
					Debug.Log ("Website is blacklisted,disable the game here.");
				} else {
					if (Idnet.I.IsSponsor) {
						// This website is a sponsor of Y8. The game is running on Y8's network. 
						Debug.Log ("Game is running on Y8's network.");
					}
					// Authentication is available. Check whether user is already logged-in.
					AutoLoginGUIWindowCode ();
				}
			}
		});
	}

	/// <summary>
	/// Subscribes to Chartboost's init event only while enabled. OnDisable removes the same
	/// handler, so a disabled or destroyed menu gets no callback.
	/// </summary>
	void OnEnable ()
	{		
		Chartboost.didInitialize += didInitialize;

	}

	void OnDisable ()
	{
		Chartboost.didInitialize -= didInitialize;

	}

	void didInitialize (bool status)
	{
		
	}

	void openRequestFailedEvent (string error)
	{
	}

	void contentRequestFailedEvent (string error, string error2)
	{
	}
		

	void Start ()
	{
		// Seeds levelMax with 1 on first run, so later GetInt calls read 1 rather than the default
		// 0.
		if (!PlayerPrefs.HasKey ("levelMax")) {
			PlayerPrefs.SetInt ("levelMax", 1);
			PlayerPrefs.Save ();
		}
		StartCoroutine (FadeMusic (true));
		_PlayButton = GetComponent<PlayButton> ();
		// Even _GameName values pick the motorbike title, prefab and ghost, and odd values pick
		// the ATV set. For example, value 2 gives the motorbike and 3 gives the ATV. The ghost's
		// InputVCR becomes the PlayButton's playback character.
		if ((int)_GameName % 2 == 0) {
			_MTTitle.SetActive (true);
			_ATVTitle.SetActive (false);
			_MotorCyclePrefab = _MotoPrefab;
			_PlayButton.playbackCharacterPrefab = _MotoGhostPrefab.GetComponent<InputVCR> ();
		} else {
			_MTTitle.SetActive (false);
			_ATVTitle.SetActive (true);
			_MotorCyclePrefab = _ATVPrefab;
			_PlayButton.playbackCharacterPrefab = _ATVGhostPrefab.GetComponent<InputVCR> ();
		}
		_SubTitleText.text = _SubTitles [(int)_GameName];
		// A version entry of exactly 1 hides _TwoImage. Any other value shows it.
		if (_GameVersions [(int)_GameName] == 1) {
			_TwoImage.SetActive (false);
		} else {
			_TwoImage.SetActive (true);
		}
		_TapToStartLabel.text = "Click To Start";
		_PauseInfoLabel.text = "Click Here To Continue";
	}

	/// <summary>
	/// Rebuilds the level grid. It destroys every existing button and waits 0.1 seconds, so
	/// Destroy, which completes at the end of the frame, has removed them. It then creates one
	/// button per level of the current edition, numbered from 1.
	/// </summary>
	IEnumerator PopulateLevelButtons ()
	{
		_PleaseWaitText.SetActive (false);
		foreach (Transform child in _LevelButtonsContainer.transform) {
			GameObject.Destroy (child.gameObject);
		}
		yield return new WaitForSeconds (.1f);
		for (int i = 0; i < _NumLevels [(int)_GameName]; i++) {
			GameObject levelButton = Instantiate (_LevelButtonPrefab) as GameObject;
			levelButton.transform.SetParent (_LevelButtonsContainer.transform, false);
			levelButton.GetComponent<LevelButtonScript> ().SetLevelNumber (i + 1);
		}
	}

	/// <summary>
	/// Static, so auto-login is tried at most once per app run, even if the scene and this
	/// component are created again.
	/// </summary>
	private static bool _HasAutoLoggedIn;
	public static MenuManager Instance = null;


	void Update ()
	{
		// While the main menu is showing, a left click moves to the login panel, and the return
		// skips everything else that frame, including the restart-hold timer.
		if (_MainMenu.activeSelf) {
			if (Input.GetMouseButtonDown (0)) {
				_LoginPanel.SetActive (true);
				_MainMenu.SetActive (false);
			}
			return;
		} else {
			if (_PausedScreen.activeSelf && Input.GetKeyDown (KeyCode.Escape)) {
				PausePressed ();
			}
			// Race time and driving keys count only while the game HUD is up and the load screen
			// is gone. That covers the pause, crash and win screens, which hide _GameScreen2. The
			// frame whose Escape resumed is skipped, so the same Escape does not pause again.
			else if (!_LoadScreen.activeSelf && _GameScreen2.activeSelf) {	
				_LevelTimer += Time.deltaTime;
				if (_TimeLabel) {
					TimeSpan t = TimeSpan.FromSeconds (_LevelTimer);
					// Shows minutes, seconds and hundredths. For example, 75.43 seconds gives
					// Minutes 1, Seconds 15 and about 430 milliseconds, which divides to 43, so
					// the label reads 01:15:43.
					_TimeLabel.text = "" + string.Format ("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10);
				}

				if (_FinishTransform && _PlayerTransform) {
					// Zeroes both y values so only horizontal distance counts. The result is
					// rounded to whole metres.
					Vector3 posFin = _FinishTransform.position;
					posFin.y = 0;
					Vector3 posPla = _PlayerTransform.position;
					posPla.y = 0;
					_DistanceLabel.text = "Distance To Finish: " + Mathf.RoundToInt (Vector3.Distance (posFin, posPla)) + "m";
				}

				// Each key pair checks release before hold. On the frame a key goes up the Stop
				// call wins; otherwise, holding either key calls Start again every frame.
				if (Input.GetKeyUp (KeyCode.UpArrow) || Input.GetKeyUp (KeyCode.W)) {
					AccelerateStop ();
				} else if (Input.GetKey (KeyCode.UpArrow) || Input.GetKey (KeyCode.W)) {
					AccelerateStart ();
				}

				if (Input.GetKeyUp (KeyCode.DownArrow) || Input.GetKeyUp (KeyCode.S)) {
					BrakeStop ();
				} else if (Input.GetKey (KeyCode.DownArrow) || Input.GetKey (KeyCode.S)) {
					BrakeStart ();
				}
				if (Input.GetKeyUp (KeyCode.LeftArrow) || Input.GetKeyUp (KeyCode.A)) {
					LeftStop ();
				} else if (Input.GetKey (KeyCode.LeftArrow) || Input.GetKey (KeyCode.A)) {
					LeftStart ();
				}
				if (Input.GetKeyUp (KeyCode.RightArrow) || Input.GetKeyUp (KeyCode.D)) {
					RightStop ();
				} else if (Input.GetKey (KeyCode.RightArrow) || Input.GetKey (KeyCode.D)) {
					RightStart ();
				}
				if (Input.GetKeyDown (KeyCode.R)) {
					Restart ();
				}
				if (Input.GetKeyDown (KeyCode.Escape)) {
					PausePressed ();
				}
			}
		}
		// _RestartTimer is -1 when no restart button is held. RestartButtonStart sets it to 0, and
		// it then grows by scaled frame time, so it does not advance while timeScale is 0. After
		// more than 1 second it restarts the course without the checkpoint and returns to -1, so
		// the later release does nothing.
		if (_RestartTimer >= 0) {
			_RestartTimer += Time.deltaTime;
			if (_RestartTimer > 1f) {
				_RestartTimer = -1;
				RestartCourse ();
			}
		}
	}

	public void LoadMainMenu ()
	{
		// Stops ghost recording and makes the overlay fully opaque at once, by setting alpha 0.01
		// and then cross-fading to 1 over zero seconds.
		_PlayButton.StopRecording ();
		_MainMenu.SetActive (true);
		_PausedScreen.SetActive (false);
		_Overlay.gameObject.SetActive (true);
		_Overlay.canvasRenderer.SetAlpha (0.01f);
		_Overlay.CrossFadeAlpha (1f, 0, false);

		GameObject oldPlayer = GameObject.FindGameObjectWithTag ("Player");
		if (oldPlayer) {
			Destroy (oldPlayer);
		}

		// Resets timeScale from a pause or the crash slowdown, so the music fade and later timers
		// run at normal speed.
		Time.timeScale = 1;
		StartCoroutine (FadeMusic (true));
		_Y8Button.SetActive (true);
		_IDNetButton.SetActive (true);
	}

	public void LoadLevelSelect ()
	{
		// In local mode the level buttons are always rebuilt. In online mode they are rebuilt here
		// only once more than 30 seconds have passed since the scene loaded. Otherwise the
		// levelMax lookup that follows login rebuilds them.
		if (Idnet.I.CurrentMode == Idnet.GameMode.LocalSave) {
			StartCoroutine (PopulateLevelButtons ());
		} else {
			if (Time.timeSinceLevelLoad > 30f) {
				StartCoroutine (PopulateLevelButtons ());
			}
		}
		StartCoroutine (LoadLevelSelectCoroutine ());
	}

	/// <summary>
	/// Restores normal time and music, removes the player and hides every in-game and menu panel
	/// before showing level select. All the work happens in the first step, before the single
	/// yield.
	/// </summary>
	IEnumerator LoadLevelSelectCoroutine ()
	{
		Time.timeScale = 1;
		StartCoroutine (FadeMusic (true));

		GameObject oldPlayer = GameObject.FindGameObjectWithTag ("Player");
		if (oldPlayer) {
			Destroy (oldPlayer);
		}
		_WinScreen.SetActive (false);
		_PausedScreen.SetActive (false);
		_GameScreen1.SetActive (false);
		_GameScreen2.SetActive (false);
		
		_LoginPanel.SetActive (false);
		_MainMenu.SetActive (false);
		_LevelSelect.SetActive (true);
		_Y8Button.SetActive (true);
		_IDNetButton.SetActive (true);
		yield return null;
	}

	public void Restart ()
	{
		// Reloads the same level number, so LoadLevelCoroutine keeps the saved checkpoint and
		// timer.
		LoadLevel (_LevelNumber);
	}

	public void RestartButtonStart ()
	{
		_RestartTimer = 0;
	}

	public void RestartButtonEnd ()
	{
		// Release after at least 1 second clears the checkpoint. A shorter tap reloads from the
		// last checkpoint. A release after Update has already restarted the course does nothing.
		if (_RestartTimer >= 1) {
			RestartCourse ();
		} else if (_RestartTimer >= 0) {
			Restart ();
		}
		_RestartTimer = -1;
	}

	public void RestartCourse ()
	{
		// Clears the checkpoint first. In local mode, the reload then starts at StartPosition with
		// the timer at 0.
		DeleteCheckpoint ();
		LoadLevel (_LevelNumber);
	}

	public void PlayAgain ()
	{
		LoadLevel (_LevelNumber);
	}

	public void SkipLevel ()
	{
		// Offered on the crash screen once _DeathCountMax crashes are reached. LoadNextLevel also
		// raises the local levelMax past the skipped level.
		LoadNextLevel (false);
	}

	public void LoadLevel (int levelNumber)
	{
		StartCoroutine (LoadLevelCoroutine (levelNumber));
	}

	IEnumerator LoadLevelCoroutine (int levelNumber)
	{
		_UserText.gameObject.SetActive (false);
		_LogOutButton.SetActive (false);
		// Cancels a running crash countdown by name, which works because Crashed starts it by
		// name. This keeps that countdown from calling Restart during the load.
		StopCoroutine ("CrashedCoroutine");
		yield return new WaitForEndOfFrame ();
		Time.timeScale = 1;
		_Overlay.gameObject.SetActive (true);
		_Overlay.canvasRenderer.SetAlpha (0.01f);
		_Overlay.CrossFadeAlpha (1f, 0, false);
		_LoadingImage.SetActive (true);
		_LoadingLabel.text = "LOADING";
		_LoadScreen.SetActive (true);
		_PausedScreen.SetActive (false);

		_LevelSelect.SetActive (false);
		_CrashedScreen.SetActive (false);
		_GameScreen1.SetActive (false);
		_GameScreen2.SetActive (false);
		// A different level drops the old level's checkpoint. The keys still use the old
		// _LevelNumber because this runs before the assignment below. Reloading the same level
		// keeps the checkpoint.
		if (levelNumber != _LevelNumber) {
			DeleteCheckpoint ();
		}
		_LevelNumber = levelNumber;
		GameObject oldPlayer = GameObject.FindGameObjectWithTag ("Player");
		if (oldPlayer) {
			Destroy (oldPlayer);
		}
		// timeScale was set to 1 above, so this wait and the next one last one real second each,
		// even after a pause or the crash slowdown.
		yield return new WaitForSeconds (1f);
		GameObject[] oldLevels = GameObject.FindGameObjectsWithTag ("Level");
		foreach (GameObject old in oldLevels) {
			Destroy (old);
		}
		// Level prefabs are found by name in a Resources folder, so level 3 loads "Level3". The
		// loaded level must provide StartPosition, CameraSpline and a Finish-tagged object, which
		// are looked up afterwards.
		GameObject level = Resources.Load ("Level" + levelNumber) as GameObject;
		yield return new WaitForSeconds (1f);
		Instantiate (level, Vector3.zero, Quaternion.identity);
		GameObject startPosition = GameObject.Find ("StartPosition");
		GameObject player;
		if (Idnet.I.CurrentMode == Idnet.GameMode.LocalSave) {
			// A local checkpoint stores the checkpoint GameObject's name. The player spawns 2
			// units above it, its collider is turned off and Activate is called on it, and the
			// timer resumes from the saved time. CurrentCheckpoint is set to the same name.
			if (PlayerPrefs.HasKey ("CheckPoint" + _LevelNumber)) {
				GameObject checkpoint = GameObject.Find (PlayerPrefs.GetString ("CheckPoint" + _LevelNumber));
				checkpoint.GetComponent<Collider> ().enabled = false;
				checkpoint.GetComponent<CheckPointController> ().Activate ();
				player = Instantiate (_MotorCyclePrefab, checkpoint.transform.position + new Vector3 (0, 2f, 0), Quaternion.identity) as GameObject;
				_LevelTimer = PlayerPrefs.GetFloat ("CheckPointTime" + Instance._LevelNumber);
				PlayerPrefs.SetString ("CurrentCheckpoint", PlayerPrefs.GetString ("CheckPoint" + _LevelNumber));
				PlayerPrefs.Save ();
			} else {
				player = Instantiate (_MotorCyclePrefab, startPosition.transform.position, Quaternion.identity) as GameObject;
				_LevelTimer = 0;
				PlayerPrefs.DeleteKey ("CurrentCheckpoint");
			}
		} else {
			float waitingForCheckpoint = 30f;
			// Online mode asks Idnet for the checkpoint name. A failure spawns the player at the
			// start, unless the wait loop below already did. An empty key returns without
			// spawning, which leaves the loop to spawn at the start after 30 seconds.
			Idnet.I.Get<string> ("CheckPoint" + _LevelNumber, (keyValuePair, getException) => {
				if (getException != null) {
					Debug.Log (getException.Message);
					if (waitingForCheckpoint <= 0) {
						return;
					}
					player = Instantiate (_MotorCyclePrefab, startPosition.transform.position, Quaternion.identity) as GameObject;
					_LevelTimer = 0;
					waitingForCheckpoint = 0;
				} else {
					if (string.IsNullOrEmpty (keyValuePair.Key)) {
						return;
					}
					Debug.Log ("Retrieved '" + keyValuePair.Key + "' with value '" + keyValuePair.Value + "'.");
					if (waitingForCheckpoint > 0) {
						GameObject checkpoint = GameObject.Find (keyValuePair.Value);
						checkpoint.GetComponent<Collider> ().enabled = false;
						checkpoint.GetComponent<CheckPointController> ().Activate ();
						player = Instantiate (_MotorCyclePrefab, checkpoint.transform.position + new Vector3 (0, 2f, 0), Quaternion.identity) as GameObject;
						waitingForCheckpoint = 0;
						// The saved time is fetched in a second request after the player has
						// spawned, so _LevelTimer changes only when that reply arrives and stays
						// as it was if the request fails.
						Idnet.I.Get<float> ("CheckPointTime" + _LevelNumber, (timeKeyValuePair, timeGetException) => {
							if (timeGetException != null) {
								Debug.Log ("Get failed for '" + timeKeyValuePair.Key + "'probably no data available on server with this key");
							} else {
								if (string.IsNullOrEmpty (timeKeyValuePair.Key)) {
									return;
								}
								Debug.Log ("Retrieved '" + timeKeyValuePair.Key + "' with value '" + timeKeyValuePair.Value + "'.");
								_LevelTimer = timeKeyValuePair.Value;
							}
						});
					}
				}
			});
			// Online checkpoint lookup waits up to 30 seconds, counted in fixed-update steps. The
			// Get callback sets waitingForCheckpoint to 0 once it has spawned the player, which
			// ends this loop. If the budget runs out first, the player spawns at the start with a
			// zero timer. A reply or failure arriving after that is ignored because the callback
			// checks waitingForCheckpoint.
			while (waitingForCheckpoint > 0) {
				waitingForCheckpoint -= Time.fixedDeltaTime;
				if (waitingForCheckpoint <= 0) {
					player = Instantiate (_MotorCyclePrefab, startPosition.transform.position, Quaternion.identity) as GameObject;
					_LevelTimer = 0;
				}
				yield return new WaitForFixedUpdate ();
			}
		}

		// Motorcycle_Controller.Instance is read right after spawning, so it must already refer to
		// the new vehicle's controller. A missing Finish object makes FindGameObjectWithTag return
		// null and .transform throw.
		_FinishTransform = GameObject.FindGameObjectWithTag ("Finish").transform;
		_PlayerTransform = Motorcycle_Controller.Instance.body.transform;
		if (_FinishTransform && _PlayerTransform) {
			Vector3 posFin = _FinishTransform.position;
			posFin.y = 0;
			Vector3 posPla = _PlayerTransform.position;
			posPla.y = 0;
			_DistanceLabel.text = "Distance To Finish: " + Mathf.RoundToInt (Vector3.Distance (posFin, posPla)) + "m";
		}
		_LevelLabel.text = "Level " + _LevelNumber;
		TimeSpan t = TimeSpan.FromSeconds (_LevelTimer);
		_TimeLabel.text = "" + string.Format ("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10);
		_Crashed = false;
		CameraController.Instance._CameraSpline = GameObject.Find ("CameraSpline").GetComponent<Spline> ();
		// The overlay fades from opaque to almost clear over 3 seconds while the countdown plays.
		_Overlay.CrossFadeAlpha (.01f, 3f, false);

		_Y8Button.SetActive (false);
		_IDNetButton.SetActive (false);
		StartCoroutine (FadeMusic (false));
		_LoadingImage.SetActive (false);
		// Counts 3, 2, 1 at one-second steps with a click for each, then plays the countdown clip
		// and shows GO. The wheels are unfrozen, and ghost recording and playback start, only on
		// that final step.
		yield return new WaitForEndOfFrame ();
		_LoadingLabel.text = "3";
		yield return new WaitForEndOfFrame ();
		_SFXSource.PlayOneShot (_ButtonClip);
		yield return new WaitForSeconds (1f);
		_LoadingLabel.text = "2";
		_SFXSource.PlayOneShot (_ButtonClip);
		yield return new WaitForSeconds (1f);
		_LoadingLabel.text = "1";
		_SFXSource.PlayOneShot (_ButtonClip);
		yield return new WaitForSeconds (1f);
		_SFXSource.PlayOneShot (_CountDownClip);
		_LoadingLabel.text = "GO";
		_Overlay.gameObject.SetActive (false);
		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.UnFreezeWheels ();
		}
		// Showing _GameScreen2 and hiding _LoadScreen is what lets Update start counting race time
		// and reading driving keys.
		_GameScreen2.SetActive (true);
		_LoadScreen.SetActive (false);
		_PlayButton.StartRecording ();
		_PlayButton.StartPlay ();
	}

	/// <summary>
	/// Ignored while paused. _Crashed ensures that repeated reports during one crash start only one
	/// countdown, and LoadLevelCoroutine clears it. The coroutine is started by name so
	/// LoadLevelCoroutine can stop it by name.
	/// </summary>
	public void Crashed ()
	{
		if (_PausedScreen.activeSelf) {
			return;
		}
		if (!_Crashed) {
			_Crashed = true;
			StartCoroutine ("CrashedCoroutine");
		}
	}

	/// <summary>
	/// Counts crashes since the last DeleteCheckpoint. The fifth crash on a level makes 5 &gt;= 5
	/// true, and the skip-level button appears.
	/// </summary>
	int _DeathCount;
	int _DeathCountMax = 5;

	IEnumerator CrashedCoroutine ()
	{
		_DeathCount++;
		_CrashedSubScreen.SetActive (false);
		_SkipLevel.SetActive (false);
		_CameraShake.DoShake (.1f);
		_CrashedLabel.gameObject.SetActive (false);
		_GameScreen1.SetActive (false);
		_GameScreen2.SetActive (false);
		_SFXSource.PlayOneShot (_CrashedClip);
		// For slow motion, timeScale drops from 0.8 by half the scaled frame time each frame until
		// it is at most 0.3. Because deltaTime shrinks with timeScale, the drop is exponential and
		// takes about 2 real seconds (0.8·e^(−0.5t) = 0.3 at t ≈ 1.96).
		Time.timeScale = 0.8f;
		while (Time.timeScale > 0.3f) {
			Time.timeScale -= Time.deltaTime * .5f;
			yield return new WaitForEndOfFrame ();
		}
		_CrashedScreen.SetActive (true);
		_SkipLevel.SetActive (_DeathCount >= _DeathCountMax);
		_PlayButton.StopRecording ();
		_CrashedLabel.gameObject.SetActive (true);
		_CrashedLabel.text = "Restarting from last checkpoint in 3 seconds\n";
		_CrashedLabel.text += "Click For More";
		_Y8Button.SetActive (true);
		_IDNetButton.SetActive (true);

		// The countdown uses unscaled time, so the slow motion does not stretch it. It restarts at
		// 0.5 seconds left, after about 2.5 real seconds. Any held key or mouse button, or a
		// visible skip button, ends it and shows the crash sub-screen instead, leaving restart to
		// the buttons there.
		float t = 3;
		while (t > 0) {
			if (_SkipLevel.activeSelf || Input.anyKey) {
				t = 0;
				_CrashedSubScreen.SetActive (true);
				_CrashedLabel.gameObject.SetActive (false);
			} else {
				_CrashedLabel.text = "Restarting from last checkpoint in " + Mathf.RoundToInt (t) + " seconds\n";
				_CrashedLabel.text += "Click For More";
				t -= Time.unscaledDeltaTime;
				if (t <= 0.5f) {
					Restart ();
					yield break;
				}
				yield return new WaitForEndOfFrame ();
			}
		}
		yield return null;
	}

	public void Finished ()
	{
		// Unlocks the next level only when the finished level is the highest unlocked one or
		// beyond. With levelMax 4, finishing level 4 stores 5, and finishing level 2 changes
		// nothing. Online mode posts to Idnet and keeps the same value in _LevelMax.
		int levelSetting = 0;
		if (Idnet.I.CurrentMode == Idnet.GameMode.LocalSave) {
			levelSetting = PlayerPrefs.GetInt ("levelMax");
			if (_LevelNumber >= levelSetting) {
				Debug.Log ("Upped level!");
				PlayerPrefs.SetInt ("levelMax", _LevelNumber + 1);
				PlayerPrefs.Save ();
			}
		} else {
			if (_LevelNumber >= _LevelMax) {
				Idnet.I.Post<int> ("levelMax", _LevelNumber + 1);
				_LevelMax = _LevelNumber + 1;
			}
		}
		_Y8Button.SetActive (true);
		_IDNetButton.SetActive (true);
		_GameScreen1.SetActive (false);
		_GameScreen2.SetActive (false);
		_WinScreen.SetActive (true);

		// A best time is replaced only by a smaller one, since lower times are better. Online, the
		// time is posted in whole milliseconds, so 75.4321 seconds posts 75432.
		if (Idnet.I.CurrentMode == Idnet.GameMode.LocalSave) {
			DeleteCheckpoint ();
			if (PlayerPrefs.HasKey ("Level" + _LevelNumber + "Best")) {
				if (_LevelTimer < PlayerPrefs.GetFloat ("Level" + _LevelNumber + "Best")) {
					PlayerPrefs.SetFloat ("Level" + _LevelNumber + "Best", _LevelTimer);
					PlayerPrefs.Save ();
				}
			} else {
				PlayerPrefs.SetFloat ("Level" + _LevelNumber + "Best", _LevelTimer);
				PlayerPrefs.Save ();
			}
		} else {
			DeleteCheckpoint ();
			int roundedTime = Mathf.RoundToInt (_LevelTimer * 1000);
			Idnet.I.TimerLeaderboard = true;
			Idnet.I.PostHighscore (roundedTime, "Level " + _LevelNumber, ScorePostedCallback);
		}
		// Reuses the HUD time label, so the win screen shows exactly the formatted time from the
		// last frame.
		_WinLabel.text = "Your Time: " + _TimeLabel.text;
		if (_WorldBestTime != "") {
			_WinLabel.text += "\nWorld Best: " + _WorldBestTime;
		}
		_SFXSource.PlayOneShot (_WinClip);

	}

	public void LoadNextLevelButtonPress ()
	{
		LoadNextLevel (false);
		return;
	}

	/// <summary>
	/// After a successful post, opens this level's leaderboard in ascending time order. A failed
	/// post is only logged.
	/// </summary>
	private void ScorePostedCallback (long l, Exception e)
	{
		if (e != null) {
			Debug.Log (e.Message);
			return;
		}
		Idnet.I.TimerLeaderboard = true;
		Idnet.I.Leaderboard ("Level " + _LevelNumber);
	}

	public void LoadNextLevel (bool finished)
	{
		// Runs before _LevelNumber changes, so the checkpoint keys still name the level being
		// left. levelMax is then raised in PlayerPrefs the same way Finished does, whatever the
		// save mode.
		DeleteCheckpoint ();
		_CrashedScreen.SetActive (false);
		_WinScreen.SetActive (false);
		int levelSetting = PlayerPrefs.GetInt ("levelMax");
		if (_LevelNumber >= levelSetting) {
			PlayerPrefs.SetInt ("levelMax", _LevelNumber + 1);
			PlayerPrefs.Save ();
		}
		_LevelNumber++;
		// Past the edition's last level the flow returns to level select instead of loading a new
		// level.
		if (_LevelNumber <= _NumLevels [(int)_GameName]) {
			LoadLevel (_LevelNumber);
		} else {
			// Makes the overlay opaque at once, so the level behind is hidden while level select
			// opens.
			_Overlay.gameObject.SetActive (true);
			_Overlay.canvasRenderer.SetAlpha (0.01f);
			_Overlay.CrossFadeAlpha (1f, 0, false);
			LoadLevelSelect ();
		}
	}

	/// <summary>
	/// timeScale serves as the pause flag: exactly 1 pauses, and any other value resumes with
	/// timeScale set to 1. Resuming shows only _GameScreen2 and leaves _GameScreen1 hidden.
	/// </summary>
	public void PausePressed ()
	{
		if (Time.timeScale == 1) {
			_PausedScreen.SetActive (true);
			_GameScreen1.SetActive (false);
			_GameScreen2.SetActive (false);

			Time.timeScale = 0;
			_Y8Button.SetActive (true);
			_IDNetButton.SetActive (true);
		} else {
			_PausedScreen.SetActive (false);
			_GameScreen2.SetActive (true);

			Time.timeScale = 1;
			_Y8Button.SetActive (false);
			_IDNetButton.SetActive (false);
		}
	}

	public bool _IsOnGround = true;

	public void OnGround ()
	{
		_IsOnGround = true;
	}

	public void OffGround ()
	{
		_IsOnGround = false;
	}

	public void MoreGamesButton1 ()
	{
		Application.OpenURL("https://itunes.apple.com/us/app/moto-trials-offroad/id1019115810?ls=1&mt=8");
	}

	public void MoreGamesButton2 ()
	{
		Application.OpenURL ("https://itunes.apple.com/us/app/moto-trials-winter-challenge/id989971904?ls=1&mt=8");
	}

	public void MoreGamesButton3 ()
	{
		Application.OpenURL ("https://itunes.apple.com/us/app/moto-trials-beach-challenge/id1022839353?ls=1&mt=8");
	}

	/// <summary>
	/// Each driving method writes one flag on Motorcycle_Controller.Instance and does nothing while
	/// no controller instance exists, such as between levels.
	/// </summary>
	public void AccelerateStart ()
	{
		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.accelerate = true;
		}
	}

	public void AccelerateStop ()
	{
		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.accelerate = false;
		}
	}

	public void BrakeStart ()
	{
		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.brake = true;
		}
	}

	public void BrakeStop ()
	{
		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.brake = false;
		}	
	}

	/// <summary>
	/// Left and right share leftORright, so releasing one side clears it. With the keyboard, Update
	/// calls Start again for a key still held, setting it back on the same or the next frame.
	/// </summary>
	public void LeftStart ()
	{

		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.left = true;
			Motorcycle_Controller.Instance.leftORright = true;
		}	
	}

	public void LeftStop ()
	{
		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.left = false;
			Motorcycle_Controller.Instance.leftORright = false;
		}
	}

	public void RightStart ()
	{	

		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.right = true;
			Motorcycle_Controller.Instance.leftORright = true;
		}	
	}

	public void RightStop ()
	{
		if (Motorcycle_Controller.Instance != null) {
			Motorcycle_Controller.Instance.right = false;
			Motorcycle_Controller.Instance.leftORright = false;
		}
	}

	/// <summary>
	/// Fading in raises the volume by the frame time each frame until it reaches 0.5, in about half
	/// a second. Fading out lowers it to 0 over up to a second. The last step can overshoot
	/// slightly, for example 0.49 + 0.02 ends at 0.51.
	/// </summary>
	IEnumerator FadeMusic (bool fadeIn)
	{
		if (fadeIn) {
			while (_MusicAudioSource.volume < 0.5f) {
				_MusicAudioSource.volume += Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
		} else {
			while (_MusicAudioSource.volume > 0f) {
				_MusicAudioSource.volume -= Time.deltaTime;
				yield return new WaitForEndOfFrame ();
			}
		}
		yield return null;
	}

	public void SoundButton ()
	{
		// Any listener volume other than exactly 1 counts as muted, so the next press turns sound
		// fully on.
		if (AudioListener.volume == 1) {
			AudioListener.volume = 0;
			_SoundLabel.text = "Sound: Off";
		} else {
			AudioListener.volume = 1;
			_SoundLabel.text = "Sound: On";
		}
	}

	public void PlayButtonSound ()
	{
		_SFXSource.PlayOneShot (_ButtonClip);
	}

	public void PlayBoostSound ()
	{
		_SFXSource.PlayOneShot (_BoostClip);
	}

	public void LoadPiratePanel ()
	{
	}

	public void AppStoreButton ()
	{
		Chartboost.showMoreApps (CBLocation.Default);
	}

	public void GooglePlayButton ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.quadbike3d");
	}

	public void FBButton ()
	{
		Application.OpenURL ("https://www.facebook.com/examplegamestudio");
	}

	public void LoadHighScores ()
	{
	}

	/// <summary>
	/// Resets the crash count, removes the recording keys, and removes the current level's
	/// checkpoint name and time from PlayerPrefs or Idnet, depending on save mode. It uses the
	/// current _LevelNumber, so callers run it before changing that number.
	/// </summary>
	private void DeleteCheckpoint ()
	{
		_DeathCount = 0;
		PlayerPrefs.DeleteKey ("recording distance");
		PlayerPrefs.DeleteKey ("recording");
		PlayerPrefs.DeleteKey ("currentTime");
		if (Idnet.I.CurrentMode == Idnet.GameMode.LocalSave) {
			PlayerPrefs.DeleteKey ("CheckPoint" + _LevelNumber);
			PlayerPrefs.DeleteKey ("CheckPointTime" + _LevelNumber);
			PlayerPrefs.Save ();
		} else {
			Idnet.I.DeleteKey ("CheckPoint" + _LevelNumber, null);
			Idnet.I.DeleteKey ("CheckPointTime" + _LevelNumber,null);
		}
	}

	public void Y8ButtonPress ()
	{
		Idnet.I.Y8LogoClicked ();
	}
		
	public void IDNetButtonPress ()
	{
		Idnet.I.IdnetLogoClick ();
	}

	/// <summary>
	/// The static flag is set before the request, so a later Awake does not try again even if this
	/// attempt fails. On success only the user labels and logout button change; the save mode stays
	/// as chosen.
	/// </summary>
	private void AutoLoginGUIWindowCode ()
	{
		if (_HasAutoLoggedIn)
			return;

		_HasAutoLoggedIn = true;

		Idnet.I.AutoLogin (
			(Idnet.User user, System.Exception autoLoginException) => {
				if (autoLoginException != null) {
					Debug.Log ("Autologin failed,probably user not logged-in to https://www.id.net");
				} else if (Idnet.User.LoggedIn ()) {
					LoggedIn ();
					Debug.Log ("Auto login success. Nickname " + Idnet.User.Current.Nickname);
				}
			});
	}

	/// <summary>
	/// Hides the login panel and opens Idnet login. On success it switches to online saves, opens
	/// level select and reads levelMax from Idnet. If that key is missing, it posts 1 and still
	/// rebuilds the level buttons. If nobody ends up logged in, the panel returns and registration
	/// is offered.
	/// </summary>
	public void OnlineSavesButton ()
	{
		_LoginPanel.SetActive (false);
		// Login answers later, so a failed login goes on to Register from the Login callback.
		// carryOn is cleared only if that callback runs and succeeds before Login returns.
		bool carryOn = true;
		Idnet.I.Login ((loginRegisterException) => {
			if (Idnet.User.LoggedIn ()) {
				LoggedIn ();
				Debug.Log ("User logged in: Nickname " + Idnet.User.Current.Nickname);
				Idnet.I.CurrentMode = Idnet.GameMode.OnlineSave;
				LoadLevelSelect ();
				carryOn = false;
				// A reply with an empty key returns without setting _LevelMax or rebuilding the
				// level buttons.
				Idnet.I.Get<int> ("levelMax", (keyValuePair, getException) => {
					if (getException != null) {
						Debug.Log ("Get failed for '" + keyValuePair.Key + "'probably no data available on server with this key");
						Idnet.I.Post<int> ("levelMax", 1);
						StartCoroutine (PopulateLevelButtons ());
					} else {
						if (string.IsNullOrEmpty (keyValuePair.Key)) {
							return;
						}
						_LevelMax = keyValuePair.Value;
						StartCoroutine (PopulateLevelButtons ());
					}
				});
			} else {
				_LoginPanel.SetActive (true);
				Register ();
			}
		});

		if (!carryOn) {
			return;
		}

		// Registration follows the same success path as login. On failure it only shows the login
		// panel again.
		void Register () => Idnet.I.Register ((loginRegisterException) => {
			if (Idnet.User.LoggedIn ()) {
				LoggedIn ();
				Debug.Log ("User logged in: Nickname " + Idnet.User.Current.Nickname);
				Idnet.I.CurrentMode = Idnet.GameMode.OnlineSave;
				LoadLevelSelect ();
				// The user just logged-in. 
				// Create check point is try to get levelMax
				// if not found create it
				Idnet.I.Get<int> ("levelMax", (keyValuePair, getException) => {
					if (getException != null) {
						Debug.Log ("Get failed for '" + keyValuePair.Key + "'probably no data available on server with this key");
						Idnet.I.Post<int> ("levelMax", 1);
						StartCoroutine (PopulateLevelButtons ());
					} else {
						if (string.IsNullOrEmpty (keyValuePair.Key)) {
							return;
						}
						_LevelMax = keyValuePair.Value;
						StartCoroutine (PopulateLevelButtons ());
					}
				});
			} else {
				_LoginPanel.SetActive (true);
			}
		});

	}

	/// <summary>
	/// Reads Idnet.User.Current, so it runs only after a LoggedIn check has passed.
	/// </summary>
	void LoggedIn ()
	{
		_UserText.text = "User: " + Idnet.User.Current.Nickname;
		_UserText2.text = "Welcome: " + Idnet.User.Current.Nickname;
		_LogOutButton.SetActive (true);
	}

	/// <summary>
	/// Switches to PlayerPrefs saves, seeds levelMax with 1 if it is absent, and copies the stored
	/// value into _LevelMax before opening level select.
	/// </summary>
	public void LocalSavesButton ()
	{
		_LogOutButton.SetActive (false);
		Idnet.I.CurrentMode = Idnet.GameMode.LocalSave;
		if (!PlayerPrefs.HasKey ("levelMax")) {
			PlayerPrefs.SetInt ("levelMax", 1);
			PlayerPrefs.Save ();
			_LevelMax = 1;
		} else {
			_LevelMax = PlayerPrefs.GetInt ("levelMax");
		}
		LoadLevelSelect ();
		_HighScoresButton.SetActive (false);
	}

	public void CreditsButton ()
	{
		_CreditsPanel.SetActive (true);
		_LevelSelect.SetActive (false);
	}

	public void BackFromCredits ()
	{
		_CreditsPanel.SetActive (false);
		_LevelSelect.SetActive (true);
	}

	/// <summary>
	/// Logs out and restores the logged-out label texts. Idnet.I.CurrentMode is not changed here.
	/// </summary>
	public void LogOutButton ()
	{
		Idnet.I.Logout ();
		_LoginPanel.SetActive (true);
		_MainMenu.SetActive (false);
		_LevelSelect.SetActive (false);
		_UserText.text = "Login To\nSave Progress\nOnline";
		_UserText2.text = "Progress Saved\nTo Local\nComputer";
		_LogOutButton.SetActive (false);
	}

	public void HighscoresButton ()
	{
		Idnet.I.TimerLeaderboard = true; //Return the list in incremental order. Lower values are better score.
		// Shows the leaderboard for _LevelNumber, which is 1 until a level has been loaded.
		Idnet.I.Leaderboard ("Level " + _LevelNumber);
	}

	#region PublicVariable

	public GameObject _LevelButtonPrefab;
	public GameObject _LevelButtonsContainer;

	public GameObject _MTTitle;
	public GameObject _ATVTitle;
	public GameObject _MainMenu;
	public GameObject _LevelSelect;
	public GameObject _LoadScreen;
	public GameObject _PausedScreen;
	public GameObject _WinScreen;
	public GameObject _CrashedScreen;
	public GameObject _GameScreen1;
	public GameObject _GameScreen2;
	public GameObject _CrashedSubScreen;
	public GameObject _SkipLevel;
	public GameObject _TwoImage;
	public GameObject _LoadingImage;
	public GameObject _LoginPanel;
	public GameObject _BlackListPanel;
	public GameObject _CreditsPanel;
	public GameObject _LogOutButton;
	public GameObject _HighScoresButton;
	public GameObject _FBButton;
	public GameObject _MoreGamesButton;
	public GameObject _FBButton2;
	public GameObject _MoreGamesButton2;
	public GameObject _PleaseWaitText;
	/// <summary>
	/// Current level, starting at 1. It is set by LoadLevelCoroutine and incremented by
	/// LoadNextLevel, and the checkpoint and best-time keys are built from it.
	/// </summary>
	public int _LevelNumber;
	/// <summary>
	/// In-memory highest unlocked level. It is 0 until a save mode or login sets it, and Finished
	/// compares against it before posting online.
	/// </summary>
	public int _LevelMax;
	/// <summary>
	/// Set in Start to the motorbike or ATV prefab, and spawned for every level.
	/// </summary>
	public GameObject _MotorCyclePrefab;
	public GameObject _MotoPrefab;
	public GameObject _ATVPrefab;
	public GameObject _MotoGhostPrefab;
	public GameObject _ATVGhostPrefab;
	public bool _Crashed;
	/// <summary>
	/// Race time in seconds of scaled time. Update advances it, checkpoints restore it, and
	/// Finished saves it as a best time.
	/// </summary>
	public float _LevelTimer;
	public Text _SubTitleText;
	public Text _TimeLabel;
	public Text _DistanceLabel;
	public Text _LevelLabel;
	public Text _WinLabel;
	public Text _SoundLabel;
	public Text _CrashedLabel;
	public Text _TapToStartLabel;
	public Text _PauseInfoLabel;
	public Text _UserText;
	public Text _UserText2;
	public Image _Overlay;
	public Text _LoadingLabel;
	public ScrollRect _ScrollRect;
	public CameraShake _CameraShake;
	public AudioSource _SFXSource;
	public AudioSource _MusicAudioSource;
	public AudioClip _CountDownClip;
	public AudioClip _CrashedClip;
	public AudioClip _WinClip;
	public AudioClip _ButtonClip;
	public AudioClip _BoostClip;
	public string[] _AdMobBanners;
	public string[] _AdMobInters;
	public string[] _UnityAdIds;
	public string[] _GCNames;
	/// <summary>
	/// _SubTitles, _IDNetIds, _NumLevels and _GameVersions are indexed by (int)_GameName, so each
	/// needs an entry at that index.
	/// </summary>
	public string[] _SubTitles;
	public string[] _IDNetIds;
	public int[] _NumLevels;
	public int[] _GameVersions;
	public PlayButton _PlayButton;

	#endregion

	#region Private

	private Transform _FinishTransform;
	private Transform _PlayerTransform;
	public GameObject _Y8Button;
	public GameObject _IDNetButton;

	#endregion


	#region RestartCounter

	/// <summary>
	/// -1 means no restart button is held. 0 and above is the time it has been held, in seconds.
	/// </summary>
	private float _RestartTimer = -1f;

	#endregion

	#region Ads
	private bool _ShowVideoAd = true;
	
	#endregion

	private int _moreGamesBadgeCount = -1;

	private string _WorldBestTime = string.Empty;

	/// <summary>
	/// Chooses the edition. Its integer value indexes the per-edition arrays, and its parity picks
	/// the motorbike or ATV assets.
	/// </summary>
	public GameName _GameName = GameName.ATVBeach;
}
