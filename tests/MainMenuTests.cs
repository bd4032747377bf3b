/*
 * Drives the main menu scene through Program's boot, load and command entry points, then checks
 * the console log, player preferences, shown objects and the loaded scene. GameTest redirects
 * console output into its own writer and boots afresh for each test. Load and Run empty that
 * writer first, so each returns only the text of its own step. Parallel runs are off because every
 * test shares the console, the program and the preferences.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh and drives it with the start's own commands.
public abstract class GameTest {
	readonly StringWriter output = new StringWriter();

	protected GameTest() {
		// Output is redirected before Boot so that boot messages also land in the writer.
		Console.SetOut(output);
		Program.Boot();
	}
	protected string Load(string scene) {
		output.GetStringBuilder().Clear();
		Program.Load(scene);
		return output.ToString();
	}
	protected string Run(params string[] commands) {
		output.GetStringBuilder().Clear();
		foreach (string command in commands)
			Program.Run(command);
		return output.ToString();
	}
	protected static string Scene => Application.loadedLevelName;
	/// <summary>
	/// A Unity object converts to false when the find returns null.
	/// </summary>
	protected static bool Shown(string name) => GameObject.Find(name);
	/// <summary>
	/// Fails with a null reference if no object has that name.
	/// </summary>
	protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}

public class MainMenuTests : GameTest {
	[Fact]
	public void EnteringLogsTheScreenAndSetsThePrefs() {
		// Setting 3 first proves that entering the menu resets the value to 0.
		PlayerPrefs.SetInt("check", 3);
		Assert.Contains("Analytics: screen Main Menu", Load("Main Menu"));
		Assert.Equal(0, PlayerPrefs.GetInt("check"));
		Assert.Equal(1, PlayerPrefs.GetInt("Vehicle"));
		Assert.Equal(1, PlayerPrefs.GetInt("start"));
	}

	[Fact]
	public void PlayShowsLoadingThenLevelSelection() {
		Load("Main Menu");
		Run("click Play");
		Assert.True(Shown("Loading"));
		string shown = Run("wait 2");
		Assert.Contains("AdMob: interstitial shown", shown);
		Assert.Contains("Analytics: screen Level Selection", shown);
		Assert.Equal("Level Selection", Scene);
	}

	[Fact]
	public void LinksOpenTheirAddresses() {
		Load("Main Menu");
		Assert.Contains("Open URL: https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en", Run("click More Apps"));
		Assert.Contains("Open URL: https://www.facebook.com/examplestudio", Run("click Facebook"));
	}

	[Fact]
	public void FeedbackMailReachesTheJavaSide() {
		Load("Main Menu");
		string shown = Run("click Feedback");
		Assert.Contains("Java: class com.oas.emailcompose.EmailActivity", shown);
		Assert.Contains("Java: com.oas.emailcompose.EmailActivity.instance().sendEmail(\"Garbage Truck Simulator\", \"com.example.garbagetrucksimulator\", \" 1, 1.0 \", \"admin@studio.example\")", shown);
	}

	[Fact]
	public void BackKeyOpensTheExitDialogAndYesEndsTheStart() {
		Load("Main Menu");
		// Before the dialog opens, Yes is only reported as not on screen.
		Assert.Contains("No Yes on screen", Run("click Yes"));
		Run("key Escape");
		Assert.True(Shown("Exit Dialog"));
		Run("click No");
		Assert.False(Shown("Exit Dialog"));
		// Main reads these lines as commands, and Loading staying hidden shows that the Play after
		// Yes never opened it.
		Console.SetIn(new StringReader("key Escape\nclick Yes\nclick Play\n"));
		Program.Main();
		Assert.True(PlayerLoop.quit);
		Assert.False(Shown("Loading"));
	}
}
