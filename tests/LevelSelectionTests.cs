/*
 * Checks the level-selection scene: which buttons show a lock for a given UnlockedLevel, and
 * loading a level by click or tap after the Loading panel and an ad. It also covers the Skip
 * dialog, the Back button and the last level. Locked reads whether a button's first child, the
 * Lock object, is active.
 */
using UnityEngine;
using Xunit;

public class LevelSelectionTests : GameTest {
	static bool Locked(int level) => GameObject.Find("Level" + level).transform.GetChild(0).gameObject.activeInHierarchy;

	[Fact]
	public void LocksFollowTheUnlockedLevel() {
		Load("Level Selection");
		// Loading the scene with no prefs leaves UnlockedLevel at 1.
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.False(Locked(1));
		Assert.True(Locked(2));
		PlayerPrefs.SetInt("UnlockedLevel", 4);
		Assert.Contains("locked: Level5, Level6, Level7, Level8, Level9, Level10", Load("Level Selection"));
		Assert.False(Locked(4));
	}

	[Fact]
	public void ButtonLoadsAnUnlockedLevel() {
		Load("Level Selection");
		Run("click Level1");
		Assert.True(Shown("Loading"));
		Assert.Contains("AdMob: interstitial shown", Run("wait 2"));
		Assert.Equal("Level1", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
	}

	[Fact]
	public void TapPicksTheColliderUnderIt() {
		Load("Level Selection");
		// Skip has no collider, so tapping it changes nothing, while Level1's box at (160, 300)
		// and Back's box at (60, 440) are hit.
		Run("tap Skip", "wait 3");
		Assert.Equal("Level Selection", Scene);
		Run("tap Level1", "wait 2");
		Assert.Equal("Level1", Scene);
		Load("Level Selection");
		Run("tap Back");
		Assert.Equal("Main Menu", Scene);
	}

	[Fact]
	public void SkipUnlocksTheNextLevel() {
		Load("Level Selection");
		Run("click Skip", "click No");
		Assert.False(Shown("Skip Dialog"));
		Run("click Skip");
		Assert.Contains("Unity Ads: video ad shown", Run("click Yes"));
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockedLevel"));
		Assert.False(Locked(2));
		Assert.False(Shown("Skip Dialog"));
	}

	[Fact]
	public void BackReturnsToTheMenu() {
		Load("Level Selection");
		Run("click Back");
		Assert.Equal("Main Menu", Scene);
	}

	[Fact]
	public void LockedLevelsTwoDigitNamesAndTheLastSkip() {
		Load("Level Selection");
		Run("click Level3", "wait 3");
		Assert.False(Shown("Loading"));
		Assert.Equal("Level Selection", Scene);
		PlayerPrefs.SetInt("UnlockedLevel", 10);
		Load("Level Selection");
		// With all ten levels unlocked, Yes shows no video ad and UnlockedLevel stays at 10.
		Assert.DoesNotContain("video ad", Run("click Skip", "click Yes"));
		Assert.Equal(10, PlayerPrefs.GetInt("UnlockedLevel"));
		// The two-digit name Level10 must give Level 10 and load Level10, not Level1.
		Run("click No", "click Level10", "wait 2");
		Assert.Equal("Level10", Scene);
		Assert.Equal(10, PlayerPrefs.GetInt("Level"));
	}
}
