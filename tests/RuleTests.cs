/*
 * Xunit facts drive the game by starting it through the GameTest helpers or by loading a scene
 * directly. They then simulate touches, clicks, key holds and Play.Run time steps, and assert on
 * PlayerPrefs keys, Menu fields, bike physics and which screens are shown. Online tests seed or
 * read values through Idnet, while local ones check PlayerPrefs. Values such as a best time are
 * set just before the touch that reads them.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void EvenEditionUsesTheMotorcycle()
	{
		Scenes.Edition = GameName.MotoBeach;
		StartMenu();
		Assert.Same(Menu._MotoPrefab, Menu._MotorCyclePrefab);
		Assert.Same(Menu._MotoGhostPrefab.GetComponent<InputVCR>(), Menu._PlayButton.playbackCharacterPrefab);
		Assert.True(Menu._MTTitle.activeSelf && !Menu._ATVTitle.activeSelf && !Menu._TwoImage.activeSelf);
	}

	[Fact]
	public void LockedSiteIsNotMarkedPirate()
	{
		// The URL is set before scene 0 loads, and the pirate flag must then stay 0.
		Application.absoluteURL = "www.kongregate.com/games/bike";
		Host.LoadScene(0);
		Play.Run(Play.Step);
		Assert.Equal(0, PlayerPrefs.GetInt("pirate"));
	}

	[Fact]
	public void BestTimeIsKeptOnlyWhenLower()
	{
		LocalSaves();
		Ride();
		// The stored best of .1 is below this ride's finish time, so finishing must leave it
		// unchanged.
		PlayerPrefs.SetFloat("Level1Best", .1f);
		Touch("Finish");
		Assert.Equal(.1f, PlayerPrefs.GetFloat("Level1Best"));
		Click("PlayAgain");
		Play.Run(5.5f);
		// A stored best of 100 is above the timer, so this finish replaces it with
		// Menu._LevelTimer.
		PlayerPrefs.SetFloat("Level1Best", 100);
		Touch("Finish");
		Assert.Equal(Menu._LevelTimer, PlayerPrefs.GetFloat("Level1Best"));
	}

	[Fact]
	public void OnlineCheckpointResumesWithItsTime()
	{
		SignIn();
		Ride();
		Play.Run(1);
		Touch("CheckPoint");
		// Online, the checkpoint is not written to PlayerPrefs. A restart still resumes at x 50,
		// and the timer resumes with roughly the 1 s ridden before the touch.
		Assert.False(PlayerPrefs.HasKey("CheckPoint1"));
		Click("Restart");
		Play.Run(5.5f);
		Assert.Equal(50, Bike.body.transform.position.x);
		Assert.InRange(Menu._LevelTimer, 1, 2);
	}

	[Fact]
	public void OnlineLevelSelectShowsFetchedProgress()
	{
		System.Environment.SetEnvironmentVariable("IDNET_NICKNAME", "rider");
		Idnet.I.Login(e => { });
		Idnet.I.Post("levelMax", 3);
		Idnet.I.TimerLeaderboard = true;
		// A posted timer score of 42500 for Level 2 is expected to read 00:42:50. With levelMax at
		// 3, Level 3 shows No Score and Level 4 shows Locked.
		Idnet.I.PostHighscore(42500, "Level 2", (score, e) => { });
		SignIn();
		var buttons = Buttons();
		Assert.Equal("Level 2 - 00:42:50", buttons[1].text);
		Assert.Equal("Level 3 - No Score", buttons[2].text);
		Assert.Equal("Level 4 - Locked", buttons[3].text);
	}

	[Fact]
	public void RefusedSignInShowsTheLoginPanelAgain()
	{
		StartMenu();
		Click("OnlineSavesButton");
		Play.Run(.2f);
		Assert.True(Shown("LoginPanel"));
		// After the refused sign-in, the game stays in LocalSave mode and builds no level buttons.
		Assert.Equal(Idnet.GameMode.LocalSave, Idnet.I.CurrentMode);
		Assert.Empty(Buttons());
	}

	[Fact]
	public void OnlineFinishPostsProgressAndScore()
	{
		SignIn();
		Ride();
		Play.Run(1);
		Assert.Contains("1. rider 1", Printed(() => Touch("Finish")));
		int levelMax = 0;
		Idnet.I.Get<int>("levelMax", (pair, e) => levelMax = pair.Value);
		// Finishing level 1 online raises levelMax to 2.
		Assert.Equal(2, levelMax);
	}

	[Fact]
	public void RestartHoldClearsTheCheckpoint()
	{
		LocalSaves();
		Ride();
		Touch("CheckPoint");
		Click("RestartButtonStart");
		// Holding restart for 1.1 s clears the checkpoint before the release. Releasing then
		// restarts at x 0 with exactly one Level object.
		Play.Run(1.1f);
		Assert.False(PlayerPrefs.HasKey("CheckPoint1"));
		Click("RestartButtonEnd");
		Play.Run(5.5f);
		Assert.Equal(0, Bike.body.transform.position.x);
		Assert.Single(GameObject.FindGameObjectsWithTag("Level"));
	}

	[Fact]
	public void CrashIsIgnoredWhilePaused()
	{
		LocalSaves();
		Ride();
		Click("PausePressed");
		Touch("Ground");
		Assert.False(Menu._Crashed);
	}

	[Fact]
	public void CrashEndsControlAndCheckpoints()
	{
		LocalSaves();
		Ride();
		Touch("Ground");
		Touch("CheckPoint");
		Assert.False(PlayerPrefs.HasKey("CheckPoint1"));
		Hold(KeyCode.W, .5f);
		Assert.Equal(0, Bike.rearWheel.GetComponent<Rigidbody>().angularVelocity.z);
	}

	[Fact]
	public void AnyKeyOnTheCrashScreenOpensItsMenu()
	{
		LocalSaves();
		Ride();
		Touch("Ground");
		Assert.True(Until(() => Shown("CrashedScreen"), 3));
		Hold(KeyCode.Space, Play.Step);
		Assert.True(Shown("CrashedSubScreen"));
		Play.Run(4);
		Assert.False(Shown("LoadScreen"));
	}

	[Fact]
	public void NextLevelAfterTheLastReturnsToLevelSelect()
	{
		PlayerPrefs.SetInt("levelMax", 3);
		LocalSaves();
		// Capping the level count at 3 makes level 3 last, so Next goes to LevelSelect instead of
		// loading.
		Menu._NumLevels[(int)Menu._GameName] = 3;
		Ride(3);
		Touch("Finish");
		Click("LoadNextLevelButtonPress");
		Play.Run(.2f);
		Assert.True(Shown("LevelSelect"));
		Assert.False(Shown("LoadScreen"));
	}

	[Fact]
	public void GhostIsKeptOnlyWhenItGotCloser()
	{
		LocalSaves();
		Ride();
		Hold(KeyCode.W, 2);
		Touch("Ground");
		// The first crash stores a ghost and its distance. A later crash replaces it only with a
		// smaller distance, and a finish deletes it.
		Assert.True(Until(() => PlayerPrefs.HasKey("recording"), 3));
		float kept = PlayerPrefs.GetFloat("recording distance");
		Assert.True(Until(() => Shown("GameScreen2"), 10));
		Touch("Ground");
		Play.Run(3);
		Assert.Equal(kept, PlayerPrefs.GetFloat("recording distance"));
		Assert.True(Until(() => Shown("GameScreen2"), 10));
		Hold(KeyCode.W, 4);
		Touch("Ground");
		Play.Run(3);
		Assert.True(PlayerPrefs.GetFloat("recording distance") < kept);
		Click("Restart");
		Play.Run(5.5f);
		Touch("Finish");
		Assert.False(PlayerPrefs.HasKey("recording"));
	}
}
