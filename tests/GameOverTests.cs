/*
 * Drives a level to the Game Over scene and checks what it shows: the panel, the sound, the time
 * and earning labels, the unlocked level, the rate-us dialog and the Next, Restart and Menu
 * buttons. It also checks Utils' screen scaling and back-key reading. Finish sets the Level and
 * UnlockedLevel prefs, loads that level and runs the given commands, or "complete" when none are
 * given.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : GameTest {
	static string Label(string name) => Find<Text>(name).text;
	static int Unlocked => PlayerPrefs.GetInt("UnlockedLevel");

	string Finish(int level, int unlocked, params string[] commands) {
		PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("UnlockedLevel", unlocked);
		Load("Level" + level);
		return Run(commands.Length > 0 ? commands : new[] { "complete" });
	}

	[Fact]
	public void FirstClearShowsTimeAndEarningAndUnlocks() {
		// Twenty seconds off a 500-second clock leave 479, and clearing level 2 with UnlockedLevel
		// at 2 raises it to 3.
		string shown = Finish(2, 2, "wait 20", "complete");
		Assert.Contains("Sound: level complete", shown);
		Assert.True(Shown("Level Complete"));
		Assert.True(Shown("Next"));
		Assert.Equal("479sec", Label("Time"));
		Assert.Equal("100", Label("Earning"));
		Assert.Equal(3, Unlocked);
	}

	[Fact]
	public void RateUsAsksUntilTheFirstYes() {
		Finish(3, 3);
		Assert.True(Shown("Rate Us"));
		Run("click No");
		Assert.False(Shown("Rate Us"));
		Finish(6, 6);
		// Answering Yes stores RateUs as 1, after which level 9 no longer asks.
		Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.jungleanimalstraintransport", Run("click Yes"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
		Assert.False(Shown("Rate Us"));
		Finish(9, 9);
		Assert.False(Shown("Rate Us"));
	}

	[Fact]
	public void CrashAndTimeUpShowNoEarning() {
		Assert.Contains("Sound: game over", Finish(2, 2, "crash"));
		Assert.True(Shown("Crash"));
		Assert.Equal("0", Label("Earning"));
		Assert.Equal("0sec", Label("Time"));
		// Waiting 500 seconds runs the clock out, which reaches Game Over as time up.
		Finish(2, 2, "wait 500");
		Assert.True(Shown("Time Up"));
		Assert.Equal("0", Label("Earning"));
	}

	[Fact]
	public void SkipUnlocksOnlyFromTheNewestLevel() {
		Finish(2, 2, "click Skip", "click Yes");
		Assert.True(Shown("Skip Dialog"));
		Assert.True(Shown("Next"));
		Assert.False(Find<Text>("Time").enabled);
		Assert.False(Find<Text>("Earning").enabled);
		Assert.Equal(3, Unlocked);
		// Skipping level 1 while level 3 is unlocked leaves UnlockedLevel at 3.
		Finish(1, 3, "click Skip", "click Yes");
		Assert.Equal(3, Unlocked);
	}

	[Fact]
	public void NextRestartAndMenu() {
		Finish(2, 2);
		Run("click Next");
		Assert.True(Shown("Loading"));
		Assert.Contains("AdMob: interstitial shown", Run("wait 2"));
		Assert.Equal("Level3", Scene);
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));
		Run("complete", "click Restart", "wait 2");
		Assert.Equal("Level3", Scene);
		Run("complete", "click Menu");
		Assert.Equal("Main Menu", Scene);
	}

	[Fact]
	public void ReplayLastLevelAndWhichLevelsAskForARating() {
		Finish(1, 3);
		Assert.True(Shown("Level Complete"));
		Assert.Equal("New Text", Label("Earning"));
		Assert.Equal(3, Unlocked);
		Assert.False(Shown("Rate Us"));
		Finish(10, 10);
		Assert.True(Shown("Rate Us"));
		Assert.False(Shown("Next"));
		// Level 10 hides Next, so a click would find nothing; Next is called directly, and the
		// scene stays Game Over.
		Find<GameOver>("Main Camera").Next();
		Run("wait 3");
		Assert.Equal("Game Over", Scene);
		Assert.Equal(10, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void UtilsScaleTheLayoutAndReadTheBackKey() {
		Screen.SetResolution(1920, 1080, true);
		// The layout numbers are for 800 by 480: 400 * 1920 / 800 = 960 and 240 * 1080 / 480 =
		// 540.
		Assert.Equal(960, Utils.getX(400));
		Assert.Equal(540, Utils.getY(240));
		Utils utils = new Utils();
		Input.keys.Add(KeyCode.Escape);
		Assert.True(utils.isBackKeyPressed());
		PlayerLoop.Frame();
		Input.keys.Add(KeyCode.Escape);
		// Escape was also down in the previous frame, so it counts as held rather than newly
		// pressed.
		Assert.False(utils.isBackKeyPressed());
		PlayerLoop.Frame();
	}
}
