using System.Linq;
using net.evtanex.AutoQualityChooser;
using net.evtanex.Singleton;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/jobs.md, in its order.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void LoadingScreenShowsProgressThenRunsTheMenu()
	{
		Host.LoadScene(0);
		Play.Run(Play.Step);
		Assert.Equal("LOADING\n0 %", Text("LoadingLabel"));
		Play.Run(Play.Step);
		Assert.Equal("LOADING\n30 %", Text("LoadingLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("pirate"));
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.elvazo.quadbike3d", Printed(() => Play.Click("GooglePlayButton")));
		Play.Run(.1f);
		Assert.NotNull(Menu);
		Assert.False(Shown("LoadingLabel"));
	}

	[Fact]
	public void StartUpRefusesTheSiteAndSetsUpTheAtvEdition()
	{
		Assert.Contains("id.net: initialised for atv-beach", Printed(StartMenu));
		Assert.True(Shown("BlackListPanel"));
		Assert.False(Shown("MainMenu"));
		Assert.Same(Menu._ATVPrefab, Menu._MotorCyclePrefab);
		Assert.Same(Menu._ATVGhostPrefab.GetComponent<InputVCR>(), Menu._PlayButton.playbackCharacterPrefab);
		Assert.True(Menu._ATVTitle.activeSelf && !Menu._MTTitle.activeSelf && Menu._TwoImage.activeSelf);
		Assert.Equal("Click To Start", Menu._TapToStartLabel.text);
		Assert.Equal("Click Here To Continue", Menu._PauseInfoLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("levelMax"));
		Play.Run(1);
		Assert.True(Menu._MusicAudioSource.volume >= .5f);
	}

	[Fact]
	public void ClickOnTheMainMenuOpensTheLoginPanel()
	{
		StartMenu();
		Menu.LoadMainMenu();
		Input.Click();
		Play.Run(Play.Step);
		Assert.True(Shown("LoginPanel"));
		Assert.False(Shown("MainMenu"));
	}

	[Fact]
	public void LocalLevelSelectShowsBestTimesAndLocks()
	{
		PlayerPrefs.SetInt("levelMax", 2);
		PlayerPrefs.SetFloat("Level1Best", 83.456f);
		LocalSaves();
		var buttons = Buttons();
		Assert.Equal(10, buttons.Length);
		Assert.Equal("Level 1 - 01:23:45", buttons[0].text);
		Assert.Equal(Color.cyan, buttons[0].color);
		Assert.Equal("Level 2 - No Score", buttons[1].text);
		Assert.Equal("Level 3 - Locked", buttons[2].text);
		Assert.Equal(Color.red, buttons[2].color);
	}

	[Fact]
	public void OnlineSignInSeedsLevelMaxAndLogOutReturnsToLogin()
	{
		SignIn();
		Assert.Equal(Idnet.GameMode.OnlineSave, Idnet.I.CurrentMode);
		int seeded = 0;
		Idnet.I.Get<int>("levelMax", (pair, e) => seeded = pair.Value);
		Assert.Equal(1, seeded);
		Assert.Equal(new[] { "Level 1 - No Score", "Level 2 - Locked" }, Buttons().Take(2).Select(b => b.text));
		Click("LogOutButton");
		Assert.True(Shown("LoginPanel"));
		Assert.False(Idnet.User.LoggedIn());
	}

	[Fact]
	public void LoadingALevelPlacesTheBikeAndCountsDown()
	{
		LocalSaves();
		Click("LoadLevel", 2);
		Assert.False(Shown("LoadScreen"));
		Click("LoadLevel", 1);
		Assert.Equal("LOADING", Text("LoadingLabel"));
		Play.Run(5.5f);
		Assert.True(Shown("Level1(Clone)"));
		Assert.Equal(0, Bike.body.transform.position.x);
		Assert.Same(GameObject.Find("CameraSpline").GetComponent<Spline>(), CameraController.Instance._CameraSpline);
		Assert.Equal("GO", Menu._LoadingLabel.text);
		Assert.True(Shown("GameScreen2"));
		Assert.False(Bike.rearWheel.GetComponent<Rigidbody>().freezeRotation);
	}

	[Fact]
	public void KeysAccelerateLeanAndBrake()
	{
		LocalSaves();
		Ride();
		Hold(KeyCode.W, 1);
		Assert.True(Bike.rearWheel.GetComponent<Rigidbody>().angularVelocity.z < 0);
		Assert.True(Bike.body.transform.position.x > 0);
		Hold(KeyCode.LeftArrow, .2f);
		Assert.True(Body.angularVelocity.z > 0);
		Hold(KeyCode.S, .1f);
		Assert.Equal(0, Bike.rearWheel.GetComponent<Rigidbody>().angularVelocity.z);
	}

	[Fact]
	public void HudShowsTimeDistanceAndLevel()
	{
		LocalSaves();
		Ride();
		Play.Run(1);
		Assert.StartsWith("00:01:", Text("TimeLabel"));
		Assert.Equal("Distance To Finish: 110m", Text("DistanceLabel"));
		Assert.Equal("Level 1", Text("LevelLabel"));
		Hold(KeyCode.Escape, Play.Step);
		Assert.True(Shown("PausedScreen"));
		Hold(KeyCode.Escape, Play.Step);
		Assert.Equal(1, Time.timeScale);
		Hold(KeyCode.R, Play.Step);
		Assert.True(Shown("LoadScreen"));
	}

	[Fact]
	public void PauseStopsTimeAndResumes()
	{
		LocalSaves();
		Ride();
		Click("PausePressed");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("PausedScreen"));
		Click("PausePressed");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("GameScreen2"));
		Click("ButtonPress");
		Assert.False(Shown("InGameGUI"));
		Assert.True(Bike == null);
		Assert.True(Shown("PausedScreen"));
	}

	[Fact]
	public void RestartTapReloadsFromTheCheckpoint()
	{
		LocalSaves();
		Ride();
		Play.Run(1);
		Touch("CheckPoint");
		float saved = PlayerPrefs.GetFloat("CheckPointTime1");
		Click("RestartButtonStart");
		Click("RestartButtonEnd");
		Assert.True(Shown("LoadScreen"));
		Play.Run(5.5f);
		Assert.Equal(new Vector3(50, 2, 0).ToString(), Bike.body.transform.position.ToString());
		Assert.InRange(Menu._LevelTimer, saved, saved + 1);
		Assert.False(GameObject.Find("CheckPoint").GetComponent<Collider>().enabled);
	}

	[Fact]
	public void CheckpointSavesNameAndTimeAndLightsUp()
	{
		LocalSaves();
		Ride();
		Play.Run(1);
		Touch("CheckPoint");
		Assert.Equal("CheckPoint", PlayerPrefs.GetString("CheckPoint1"));
		Assert.Equal(Menu._LevelTimer, PlayerPrefs.GetFloat("CheckPointTime1"), 1);
		Assert.Equal("check point active", Object.FindObjectOfType<ElectronicRoadSign.ElectronicRoadSignScript>().MessageText);
		Assert.True(Shown("Flame"));
		Assert.True(PlayerPrefs.GetFloat("currentTime") > 0);
	}

	[Fact]
	public void CrashSlowsTimeThenRestartsFromTheCheckpoint()
	{
		LocalSaves();
		Ride();
		Touch("Flipper");
		Assert.True(Bike.crash);
		Assert.False(Animation("Flipper").isPlaying);
		Play.Run(.5f);
		Assert.True(Time.timeScale < 1);
		Assert.True(Until(() => Shown("CrashedScreen"), 3));
		Assert.StartsWith("Restarting from last checkpoint in 3 seconds", Text("CrashedLabel"));
		Assert.True(Until(() => Shown("LoadScreen"), 3));
	}

	[Fact]
	public void SkipLevelIsOfferedAfterFiveCrashes()
	{
		LocalSaves();
		Ride();
		for (int crash = 1; crash <= 5; crash++)
		{
			Touch("Ground");
			Assert.True(Until(() => Shown("CrashedScreen"), 3));
			Assert.Equal(crash == 5, Shown("SkipLevel"));
			if (crash < 5) { Click("Restart"); Play.Run(5.5f); }
		}
		Assert.True(Shown("CrashedSubScreen"));
		Click("SkipLevel");
		Play.Run(5.5f);
		Assert.Equal("Level 2", Text("LevelLabel"));
	}

	[Fact]
	public void FinishUnlocksTheNextLevelAndKeepsTheTime()
	{
		LocalSaves();
		Ride();
		Play.Run(1);
		Assert.Contains("sound WinClip", Printed(() => Touch("Finish")));
		Assert.False(Bike.isControllable);
		Assert.True(Bike.rearWheel.GetComponent<Rigidbody>().freezeRotation);
		Assert.Equal("Your Time: " + Menu._TimeLabel.text, Text("WinLabel"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
		Assert.Equal(Menu._LevelTimer, PlayerPrefs.GetFloat("Level1Best"));
	}

	[Fact]
	public void NextLevelLoadsTheFollowingLevel()
	{
		LocalSaves();
		Ride();
		Touch("Finish");
		Click("LoadNextLevelButtonPress");
		Play.Run(5.5f);
		Assert.True(Shown("Level2(Clone)"));
		Assert.False(Shown("Level1(Clone)"));
	}

	[Fact]
	public void GhostReplaysTheKeptRun()
	{
		LocalSaves();
		Ride();
		Hold(KeyCode.W, 2);
		Touch("Ground");
		Assert.True(Until(() => PlayerPrefs.HasKey("recording"), 3));
		Assert.True(Until(() => Shown("GameScreen2"), 10));
		Transform ghost = GameObject.Find("ATVGhost(Clone)").transform;
		Play.Run(1);
		Assert.True(ghost.position.x > 0);
	}

	[Fact]
	public void CameraFollowsTheBikeAlongTheSpline()
	{
		LocalSaves();
		Ride();
		Hold(KeyCode.W, 3);
		Transform camera = Camera.main.transform;
		Assert.True(camera.position.x > 3);
		Assert.Equal(-10, camera.position.z, 1);
		Assert.True((camera.rotation * Vector3.up).y > .9f);
		CameraController.Instance.isOverview = true;
		Play.Run(Play.Step);
		Assert.True(Camera.main.orthographic);
	}

	[Fact]
	public void CameraShakesForAMoment()
	{
		StartMenu();
		Transform camera = Camera.main.transform;
		Time.timeScale = .3f; // the crash's slow motion
		Menu._CameraShake.DoShake(.1f);
		Play.Run(Play.Step);
		Assert.NotEqual(0, camera.position.magnitude);
		Play.Run(.6f);
		Assert.Equal(0, camera.position.magnitude);
	}

	[Fact]
	public void BonusAppearsWhenThePlayerEnters()
	{
		LocalSaves();
		Ride();
		Assert.False(Shown("BonusRamp"));
		Touch("Bonus");
		Assert.True(Shown("BonusRamp"));
	}

	[Fact]
	public void BoosterSpeedsUpTheBike()
	{
		LocalSaves();
		Ride();
		Hold(KeyCode.W, 1);
		float speed = Body.velocity.x;
		Assert.Contains("sound BoostClip", Printed(() => Touch("Booster")));
		Assert.Equal(speed * 1.5f, Body.velocity.x, 3);
	}

	[Fact]
	public void FanPushesTheBikeUp()
	{
		LocalSaves();
		Ride();
		Touch("Fan");
		Assert.True(Body.velocity.y > 0);
	}

	[Fact]
	public void FlipperFlipsEveryThreeSeconds()
	{
		LocalSaves();
		Ride();
		Animation flipper = Animation("Flipper");
		Assert.True(Until(() => !flipper.isPlaying, 3));
		Assert.True(Until(() => flipper.isPlaying, 3.1f));
	}

	[Fact]
	public void AnimationDelayWaitsBeforePlaying()
	{
		LocalSaves();
		Click("LoadLevel");
		Assert.True(Until(() => Shown("Swing"), 3));
		Play.Run(Play.Step);
		Assert.False(Animation("Swing").isPlaying);
		Assert.True(Until(() => Animation("Swing").isPlaying, 1.1f));
	}

	[Fact]
	public void AnimationModPlaysBackwardsAfterItsDelay()
	{
		LocalSaves();
		Click("LoadLevel");
		Assert.True(Until(() => Shown("Slider"), 3));
		Play.Run(Play.Step);
		Assert.False(Animation("Slider").isPlaying);
		Assert.True(Until(() => Animation("Slider").isPlaying, 1.1f));
		Assert.Equal(-1, Animation("Slider")["Slide"].speed);
		Assert.InRange(Animation("Slider")["Slide"].time, 1.5f, 2);
	}

	[Fact]
	public void AnimationReverserPlaysFromTheEnd()
	{
		LocalSaves();
		Click("LoadLevel");
		Assert.True(Until(() => Shown("Crusher"), 3));
		Play.Run(.5f);
		Assert.True(Animation("Crusher").isPlaying);
		Assert.InRange(Animation("Crusher")["Crush"].time, 1.4f, 1.6f);
	}

	[Fact]
	public void LimbStaysAtItsStartingPlace()
	{
		LocalSaves();
		Ride();
		Transform limb = GameObject.Find("Limb").transform;
		limb.localPosition = new Vector3(0, 5, 0);
		Play.Run(Play.Step);
		Assert.Equal(0, limb.localPosition.magnitude);
	}

	[Fact]
	public void ParticlesRiseWhileTheFramerateHolds()
	{
		LocalSaves();
		Ride();
		ParticleSystem particles = Object.FindObjectOfType<ParticleSystem>();
		float rate = particles.emissionRate;
		Play.Run(1);
		Assert.InRange(particles.emissionRate, rate + 9.5f, rate + 10.5f);
		for (int i = 0; i < 10; i++) Host.Frame(.1f);
		rate = particles.emissionRate;
		Host.Frame(.1f);
		Assert.Equal(rate, particles.emissionRate);
	}

	[Fact]
	public void QualityStartsBestAndDropsWhenSlow()
	{
		LocalSaves();
		Ride();
		Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());
		for (int i = 0; i < 60; i++) Host.Frame(.1f);
		Assert.Equal(QualitySettings.names.Length - 2, QualitySettings.GetQualityLevel());
		QualitySettings.SetQualityLevel(2);
		for (int i = 0; i < 120; i++) Host.Frame(.1f);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void SoundButtonTogglesTheVolume()
	{
		StartMenu();
		Click("SoundButton");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("Sound: Off", Menu._SoundLabel.text);
		Click("SoundButton");
		Assert.Equal("Sound: On", Menu._SoundLabel.text);
		Assert.Equal("sound ButtonClip\n", Printed(() => Click("PlayButtonSound")));
	}

	[Fact]
	public void LinkButtonsOpenTheirPages()
	{
		StartMenu();
		string printed = Printed(() =>
		{
			foreach (string button in new[] { "MoreGamesButton1", "MoreGamesButton2", "MoreGamesButton3", "GooglePlayButton", "FBButton", "AppStoreButton", "Y8ButtonPress", "IDNetButtonPress" })
				Click(button);
		});
		Assert.Equal(7, printed.Split("open https://").Length - 1);
		Assert.Contains("Chartboost: more apps at Default", printed);
	}

	[Fact]
	public void CreditsAndHighscores()
	{
		SignIn();
		Click("CreditsButton");
		Assert.True(Shown("CreditsPanel"));
		Assert.False(Shown("LevelSelect"));
		Click("BackFromCredits");
		Assert.True(Shown("LevelSelect"));
		Idnet.I.PostHighscore(42000, "Level 1", (score, e) => { });
		Assert.Contains("1. rider 42000", Printed(() => Click("HighscoresButton")));
	}
}
