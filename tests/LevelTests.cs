/*
 * Plays a level through the start's commands and checks the clock, throttle, brake, horn, pause
 * menu, restart, camera presets, volume buttons and skip. Enter sets the Level pref before loading
 * the scene. Speed reads the speed pref, and Pitch reads the engine's AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest {
	static string Clock => Find<Text>("Time").text;
	static float Speed => PlayerPrefs.GetFloat("speed");
	static float Pitch => Find<AudioSource>("Engine").pitch;

	void Enter(int level) {
		PlayerPrefs.SetInt("Level", level);
		Load("Level" + level);
	}

	[Fact]
	public void ClockCountsDownToTimeUp() {
		Enter(1);
		Assert.Equal("500 sec", Clock);
		Run("wait 10");
		// Six hundred frames take the clock from 500 to 489, and the Time pref follows it.
		Assert.Equal("489 sec", Clock);
		Assert.Equal(489, PlayerPrefs.GetInt("Time"));
		// Another 490 seconds pass zero, ending in Game Over with GameOver set to TimeUp.
		Run("wait 490");
		Assert.Equal("TimeUp", PlayerPrefs.GetString("GameOver"));
		Assert.Equal("Game Over", Scene);
	}

	[Fact]
	public void ThrottleMovesSpeedAndPitchTowardTheSlider() {
		Enter(1);
		Run("drag Throttle 1.5", "wait 3");
		Assert.InRange(Speed, 1.45f, 1.55f);
		// A speed of about 1.5 shows as 1 mph.
		Assert.Equal("1 mph", Find<Text>("Speed").text);
		float pitch = Pitch;
		Assert.True(pitch > 1);
		Run("drag Throttle 0.5", "wait 3");
		Assert.InRange(Speed, 0.45f, 0.55f);
		Assert.True(Pitch < pitch);
	}

	[Fact]
	public void BrakeStopsAtZeroAndReleases() {
		Enter(1);
		Run("drag Throttle 1.5", "wait 3", "click Brake");
		Assert.Equal(0, Find<Slider>("Throttle").value);
		Assert.Equal("pressed brake", Find<Button>("Brake").image.overrideSprite.name);
		// Right after the click, the speed has only started to fall; within one second it is near
		// zero and the pressed sprite is gone.
		Assert.InRange(Speed, 1.3f, 1.45f);
		Run("wait 1");
		Assert.InRange(Speed, -0.07f, 0.07f);
		Assert.Null(Find<Button>("Brake").image.overrideSprite);
	}

	[Fact]
	public void HornStaysSilentForEightSeconds() {
		Enter(1);
		Assert.Contains("Sound: horn", Run("click Horn"));
		// About 7.5 seconds after a sounding press, the horn is still silent; half a second more
		// lets it sound.
		Assert.DoesNotContain("Sound: horn", Run("click Horn", "wait 7.5", "click Horn"));
		Assert.Contains("Sound: horn", Run("wait 0.5", "click Horn"));
	}

	[Fact]
	public void PauseMenuStopsTheClockAndLeaves() {
		Enter(1);
		Run("click Pause");
		Assert.True(Shown("Pause Menu"));
		Assert.True(Shown("Transparent Screen"));
		string paused = Clock;
		Run("wait 5");
		// Five seconds paused leave the clock unchanged.
		Assert.Equal(paused, Clock);
		Run("click Resume", "wait 2");
		Assert.False(Shown("Pause Menu"));
		Assert.NotEqual(paused, Clock);
		// Leaving through Home must put Time.timeScale back at 1.
		Run("click Pause", "click Home");
		Assert.Equal("Main Menu", Scene);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void RestartReloadsTheSameLevel() {
		Enter(2);
		Run("wait 5", "click Pause", "click Restart");
		Assert.True(Shown("Loading"));
		Run("wait 2");
		Assert.Equal("Level2", Scene);
		// A clock at 498 or more shows the level started afresh rather than continuing from about
		// 495.
		Assert.True(PlayerPrefs.GetInt("Time") >= 498);
	}

	[Fact]
	public void CameraCyclesPresetsAndFollowsItsTarget() {
		Enter(1);
		SmoothFollowCSharp follow = Find<SmoothFollowCSharp>("Main Camera");
		Transform target = GameObject.Find("Camera Target").transform;
		Run("click Camera", "wait 3");
		Assert.Equal(-20, follow.transform.position.z, 1);
		Assert.Equal(7, follow.transform.position.y, 1);
		// Distance, height and target yaw for each of the next five clicks; the yaw is compared to
		// one decimal place.
		float[,] presets = { { 15, 1, 20 }, { 20, 2, 330 }, { 6, 0.5f, 30 }, { 1, 0, 0 }, { 20, 5, 0 } };
		for (int i = 0; i < 5; i++) {
			Run("click Camera");
			Assert.Equal(presets[i, 0], follow.distance);
			Assert.Equal(presets[i, 1], follow.height);
			Assert.Equal(presets[i, 2], target.localRotation.eulerAngles.y % 360, 1);
		}
		Run("click Target");
		Assert.Equal("Cab", follow.target.name);
	}

	[Fact]
	public void VolumeButtonsMuteAndUnmute() {
		Enter(1);
		Run("click Volume On");
		Assert.Equal(0, AudioListener.volume);
		Assert.False(Shown("Volume On"));
		Enter(2);
		// The muted state carries into level 2, which opens with Volume Off showing.
		Assert.True(Shown("Volume Off"));
		Run("click Volume Off");
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Shown("Volume On"));
		Assert.False(Shown("Volume Off"));
	}

	[Fact]
	public void SkipGoesToGameOver() {
		Enter(1);
		Run("click Skip", "click No");
		Assert.False(Shown("Skip Dialog"));
		Assert.Contains("Unity Ads: video ad shown", Run("click Skip", "click Yes"));
		Assert.Equal("Skip", PlayerPrefs.GetString("GameOver"));
		Assert.Equal("Game Over", Scene);
	}

	[Fact]
	public void LevelsEightToTenGetMoreTime() {
		Enter(8);
		// Levels eight to ten start at 700 seconds instead of 500.
		Assert.Equal("700 sec", Clock);
	}
}
