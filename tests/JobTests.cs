/*
 * Runs the menu and level scenes through the example's typed commands and checks what each button,
 * kill and wait leads to: saved settings, level locks, spawns, countdown, clear, time-out, pause
 * and level changes. The constructor resets the static state that all tests share before each one.
 * The helpers turn a test into a few commands plus reads of active objects and saved preferences.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the engine's static state, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of JOBS.md, through the example's scenes and typed commands, then the rules they rest on.
public class JobTests
{
	/// <summary>
	/// Everything printed lands here, including errors that Engine.Guard catches. Tests search it
	/// for lines such as "is locked", "OpenURL" and "Exception".
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// The order matters. Output is captured before the menu starts, and preferences are wiped
	/// first, so the menu's Start sees no saved keys. Time scale is static, so a time scale of 0
	/// left by a finish or a pause would otherwise carry into the next test.
	/// </summary>
	public JobTests()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Example.Start();
	}

	static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Example.Command(command);
	}

	static GamePlayUiCntroller Ui => Example.Find<GamePlayUiCntroller>("UI");
	static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");
	/// <summary>
	/// GameObject.Find skips inactive objects, so this means the object is shown. For the same
	/// reason, Enemies never counts the inactive template.
	/// </summary>
	static bool Shows(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// Writing the unlock key directly lets any level be entered without clearing the one before
	/// it.
	/// </summary>
	static void StartLevel(int level)
	{
		PlayerPrefs.SetInt("Level" + level + "Unlock", 1);
		Run("click Play", "click Level" + level);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so each kill removes one enemy. The final 0.1
	/// s gives five more frames after the last destroy.
	/// </summary>
	static void KillAll()
	{
		while (Enemies.Length > 0)
			Run("kill");
		Run("wait 0.1");
	}

	[Fact]
	public void OpenMenuSavesDefaultsOnceThenShowsTheSavedSettings()
	{
		// The menu's first start saved both defaults. A second start keeps the saved Music 0
		// instead of resetting it.
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		PlayerPrefs.SetInt("Music", 0);
		Example.Start();
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.True(Shows("SoundOn") && Shows("MusicOff"));
		Assert.False(Shows("SoundOff") || Shows("MusicOn"));
	}

	[Fact]
	public void PlayShowsTheLevelListAndLiftsTheLocksOfUnlockedLevels()
	{
		PlayerPrefs.SetInt("Level3Unlock", 1);
		Run("click Play");
		Assert.True(Shows("LevelMenu"));
		Assert.False(Shows("MainMenu"));
		Assert.False(Shows("Lock3"));
		Assert.True(Shows("Lock2") && Shows("Lock10"));
	}

	[Fact]
	public void LockedLevelIsRefusedAndUnlockedOneLoads()
	{
		PlayerPrefs.SetInt("Level3Unlock", 1);
		Run("click Play", "click Level2");
		Assert.Contains("Level2 is locked", output.ToString());
		Assert.Equal(0, Application.loadedLevel);
		Run("click Level3");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(3, PlayerPrefs.GetInt("LoadLevel"));
	}

	[Fact]
	public void LevelClickSavesTheLevelAndLoadsTheLevelScene()
	{
		Run("click Level1");
		Assert.Equal(1, PlayerPrefs.GetInt("LoadLevel"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Shows("GameController"));
	}

	[Fact]
	public void BackReturnsToTheMainMenu()
	{
		Run("click Play", "click Back");
		Assert.True(Shows("MainMenu"));
		Assert.False(Shows("LevelMenu"));
	}

	[Fact]
	public void SoundAndMusicClicksSaveTheSettingAndSwapTheButtons()
	{
		Run("click SoundOn", "click MusicOn");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound") + PlayerPrefs.GetInt("Music"));
		Assert.True(Shows("SoundOff") && Shows("MusicOff"));
		Assert.False(Shows("SoundOn") || Shows("MusicOn"));
		Run("click SoundOff", "click MusicOff");
		Assert.Equal(2, PlayerPrefs.GetInt("Sound") + PlayerPrefs.GetInt("Music"));
		Assert.True(Shows("SoundOn") && Shows("MusicOn"));
		Assert.False(Shows("SoundOff") || Shows("MusicOff"));
	}

	[Fact]
	public void MoreGamesAndRateOpenTheStorePages()
	{
		Run("click MoreGames", "click RateButton");
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=", output.ToString());
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", output.ToString());
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		Run("click Quit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LevelOneSpawnsThreeEnemiesHalfASecondApart()
	{
		Run("click Level1");
		// 0.48 s is 24 frames, and one enemy is present. Two more frames reach 0.52 s, and a
		// second one has appeared.
		Run("wait 0.48");
		Assert.Single(Enemies);
		Run("wait 0.04");
		Assert.Equal(2, Enemies.Length);
		Run("wait 2");
		Assert.Equal(3, Enemies.Length);
	}

	[Fact]
	public void EveryFrameTheTextCountsEnemiesAndTheSliderShowsTimeLeft()
	{
		Run("click Level1", "wait 1.1", "kill", "wait 1");
		// By 1.1 s all three have spawned, and the kill leaves two. The level scene has run 55 + 1
		// + 50 = 106 frames.
		Assert.Equal("2", Ui.timerText.text);
		// The slider is set before this frame's step: 105 frames of 0.02 s have passed.
		Assert.Equal((60 - 2.1) / 60, Ui.timeSlider.value, 4);
	}

	[Fact]
	public void ClearShowsTheFinishPanelStopsTimeAndUnlocksTheNextLevel()
	{
		Run("click Level1", "wait 1.1");
		KillAll();
		Assert.True(Shows("FinishPanel"));
		Assert.False(Shows("MainPanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Ui.camScript.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Level2Unlock"));
	}

	[Fact]
	public void TimeOutShowsGameOverAndStopsTime()
	{
		Run("click Level1", "wait 61");
		Assert.True(Shows("GameOverPanel"));
		Assert.False(Shows("FinishPanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Ui.camScript.enabled);
		Assert.False(PlayerPrefs.HasKey("Level2Unlock"));
	}

	[Fact]
	public void PauseStopsTimeAndResumeMakesThePauseButtonClickableAgain()
	{
		// With a time scale of 0, deltaTime and engine time stop, so GameTime holds still through
		// the wait.
		Run("click Level1", "wait 1", "click GamePaused");
		float left = Ui.GameTime;
		Run("wait 1");
		Assert.Equal(left, Ui.GameTime);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shows("PausePanel"));
		Assert.False(Example.Find<Button>("PauseButton").interactable);
		// Resume hides the pause panel. SetActive(false) sends OnDisable to EnableButtonOnFalse,
		// which makes the pause button interactable again.
		Run("click GameResume", "wait 1");
		Assert.False(Shows("PausePanel"));
		Assert.True(Ui.GameTime < left && Ui.camScript.enabled);
		Assert.True(Example.Find<Button>("PauseButton").interactable);
	}

	[Theory]
	[InlineData("GameRetry")]
	[InlineData("GameReplay")]
	public void RetryAfterATimeOutWithFiveAliveStartsAgainAndIsNoClear(string button)
	{
		StartLevel(2);
		Run("wait 71");
		// 71 s passes level 2's 70 s countdown. Five enemies is the most a later level keeps
		// alive.
		Assert.Equal(5, Enemies.Length);
		Run("click " + button);
		Assert.Equal(70, Ui.GameTime);
		Assert.True(Shows("MainPanel"));
		Assert.False(Shows("GameOverPanel"));
		Run("wait 1.1");
		// Three enemies after 1.1 s means the old five are gone and spawning began again. Their
		// removal writes no finish panel and no unlock.
		Assert.Equal(3, Enemies.Length);
		Assert.False(Shows("FinishPanel"));
		Assert.False(PlayerPrefs.HasKey("Level3Unlock"));
	}

	[Fact]
	public void EarlyRetryOfLevelOneGivesThreeEnemies()
	{
		// The retry comes at 0.3 s, before the second spawn. Exactly three after 2 s and no
		// printed exception show that the restarted spawning stays consistent.
		Run("click Level1", "wait 0.3", "click GameRetry", "wait 2");
		Assert.Equal(3, Enemies.Length);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	[Fact]
	public void NextStartsTheNextLevelWithOnlyItsOwnSpawns()
	{
		StartLevel(2);
		Run("wait 0.3");
		KillAll();
		Run("click NextbuttonPressed");
		Assert.Equal(3, PlayerPrefs.GetInt("LoadLevel"));
		Assert.Equal(80, Ui.GameTime);
		Assert.Equal(new Vector3(0, 0, 30), GameObject.Find("Player").transform.position);
		Run("wait 3");
		Assert.Equal(5, Enemies.Length);
		// Every enemy stands at z = 30, level 3's row, so no level 2 position (z = 20) was used.
		Assert.All(Enemies, e => Assert.Equal(30, e.transform.position.z));
	}

	[Fact]
	public void RestartLoadsTheLevelSceneAgainAtTheSameLevel()
	{
		StartLevel(2);
		var before = Ui;
		Run("wait 2", "click RestartGame");
		// A new UI component proves that Engine.Load rebuilt the scene. The one enemy exists at
		// once because Load runs Start before returning.
		Assert.NotSame(before, Ui);
		Assert.Equal(70, Ui.GameTime);
		Assert.Single(Enemies);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MainMenuLoadsTheMenuScene()
	{
		Run("click Level1", "click ReturntoMainMenu");
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Shows("MainMenu"));
	}

	// Each level has its own branch for the countdown, the player's place and the unlock that a
	// clear writes; level 10 gets 140 s like level 9 and unlocks nothing.
	[Theory]
	[InlineData(1, 60)]
	[InlineData(2, 70)]
	[InlineData(3, 80)]
	[InlineData(4, 90)]
	[InlineData(5, 100)]
	[InlineData(6, 110)]
	[InlineData(7, 120)]
	[InlineData(8, 130)]
	[InlineData(9, 140)]
	[InlineData(10, 140)]
	public void EachLevelGetsItsCountdownAndPlaceAndItsClearUnlocksTheNext(int level, float seconds)
	{
		StartLevel(level);
		Assert.Equal(seconds, Ui.GameTime);
		Assert.Equal(new Vector3(0, 0, level * 10), GameObject.Find("Player").transform.position);
		KillAll();
		Assert.True(Shows("FinishPanel"));
		var unlocked = Enumerable.Range(2, 10).Where(n => PlayerPrefs.HasKey("Level" + n + "Unlock"));
		// Expected keys: level 1 gives {2}, level 5 gives {5, 6} and level 10 gives {10}.
		// StartLevel wrote the level's own key, and the clear adds the next one.
		Assert.Equal(Enumerable.Range(level, level < 10 ? 2 : 1).Where(n => n > 1), unlocked);
	}

	[Fact]
	public void LaterLevelsKeepAtMostFiveAliveAndStopWhenThePositionsAreUsed()
	{
		StartLevel(2);
		Run("wait 5");
		// Level 2 has seven positions. Two kills let two more spawn and use them all, so after the
		// third kill only four remain.
		Assert.Equal(5, Enemies.Length);
		Run("kill", "kill", "wait 2");
		Assert.Equal(5, Enemies.Length);
		Run("kill", "wait 2");
		Assert.Equal(4, Enemies.Length);
	}
}
