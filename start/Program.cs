// The start: does the engine's part. It registers the 14 scenes, builds each in code as its scene
// file would (only the objects that the scripts and buttons need), loads "Main Menu", then reads a
// player's commands from standard input, runs a frame after each and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
	/// <summary>
	/// Panels the current scene built through Panel; Show lists the active ones as open, and every
	/// scene builder clears the list before building.
	/// </summary>
	static readonly List<GameObject> panels = new List<GameObject>();
	/// <summary>
	/// The handler a drag runs once the slider's value is set, as if the slider were released. Only
	/// a level's throttle has one, so dragging any other slider throws KeyNotFoundException, which
	/// Run logs.
	/// </summary>
	static readonly Dictionary<Slider, Action> released = new Dictionary<Slider, Action>();

	public static void Main() {
		Boot();
		Load("Main Menu");
		string line;
		// Ends when Application.Quit sets PlayerLoop.quit or when standard input runs out.
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Boot() {
		PlayerLoop.Reset();
		// Build indexes follow this order: Main Menu 0, Level Selection 1, Level1 to Level10 at 2
		// to 11, and Game Over 12. Application.LoadLevel(int) picks a scene by these indexes.
		PlayerLoop.AddScene("Main Menu", MainMenuScene);
		PlayerLoop.AddScene("Level Selection", LevelSelectionScene);
		for (int i = 1; i <= 10; i++)
			PlayerLoop.AddScene("Level" + i, LevelScene);
		PlayerLoop.AddScene("Game Over", GameOverScene);
	}

	public static void Load(string scene) {
		// LoadLevel only marks the scene as pending; the first frame of Step builds it at the end
		// of that frame.
		Application.LoadLevel(scene);
		Step();
	}

	public static void Run(string line) {
		// The first word is the command, and the rest, rejoined with single spaces, is the name,
		// so "click Volume On" names Volume On. An empty line falls through to the help text.
		string[] words = line.Trim().Split(' ');
		string name = string.Join(" ", words.Skip(1));
		try {
			switch (words[0]) {
			case "click":
				OnScreen<Button>(name)?.onClick();
				break;
			case "tap":
				// The object's world position is used as the screen point, because
				// Camera.ScreenPointToRay maps (x, y) straight to world (x, y). The release lasts
				// only the one frame that Step runs.
				Transform place = OnScreen<Transform>(name);
				if (place) {
					Input.mousePosition = place.position;
					Input.mouseUp = true;
				}
				break;
			case "drag":
				// The value is the last word: "drag Throttle 1.5" gives the name Throttle and the
				// value 1.5, read with a dot in any culture.
				name = string.Join(" ", words.Skip(1).SkipLast(1));
				Slider slider = OnScreen<Slider>(name);
				if (slider) {
					slider.value = float.Parse(words.Last(), CultureInfo.InvariantCulture);
					released[slider]();
				}
				break;
			case "key":
				// Only Escape parses, and case matters; the key counts as down for the next frame
				// alone.
				Input.keys.Add(Enum.Parse<KeyCode>(name));
				break;
			case "wait":
				// Sixty frames a second, rounded: "wait 7.5" runs 450 frames and "wait 0.01" runs
				// 1. A scene loaded partway through keeps running in the same loop.
				for (int i = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) * 60); i > 0; i--)
					PlayerLoop.Frame();
				break;
			case "complete":
			case "crash":
				if (!Object.FindObjectOfType<HudCamera>()) {
					Console.WriteLine("Not in a level");
					break;
				}
				// The pref is set before the load is requested; the Step below runs the frame that
				// loads Game Over.
				PlayerPrefs.SetString("GameOver", words[0] == "crash" ? "Crash" : "LevelComplete");
				Application.LoadLevel("Game Over");
				break;
			default:
				Console.WriteLine("Commands: click NAME, tap NAME, drag NAME VALUE, key Escape, wait SECONDS, complete, crash");
				break;
			}
		} catch (Exception e) {
			// Bad numbers, unknown keys and missing words end up here, and the screen is still
			// printed.
			Debug.LogException(e);
		}
		Step();
	}

	static T OnScreen<T>(string name) where T : Component {
		// Find sees only objects active in the hierarchy, so a button inside a closed panel counts
		// as not on screen.
		T found = GameObject.Find(name)?.GetComponent<T>();
		if (!found)
			Console.WriteLine("No " + name + " on screen");
		return found;
	}

	// A newly loaded scene is on screen once its first frame has run.
	static void Step() {
		// If that second frame loads yet another scene, the new one is printed before any of its
		// frames run.
		if (PlayerLoop.Frame())
			PlayerLoop.Frame();
		Show();
	}

	static void Show() {
		Console.WriteLine("== " + Application.loadedLevelName);
		foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled))
			Console.WriteLine("  " + text.name + ": " + text.text);
		Console.WriteLine("  open: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
		Console.WriteLine("  buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.name)));
		// A level button counts as locked while its first child, the Lock object, is active.
		IEnumerable<string> locked = Object.FindObjectsOfType<LevelSelectionButton>().Where(b => b.transform.GetChild(0).gameObject.activeInHierarchy).Select(b => b.name);
		if (locked.Any())
			Console.WriteLine("  locked: " + string.Join(", ", locked));
		SmoothFollowCSharp follow = Object.FindObjectOfType<SmoothFollowCSharp>();
		if (follow)
			Console.WriteLine("  camera: " + follow.transform.position);
	}

	static GameObject Obj(string name, GameObject parent = null) {
		GameObject g = new GameObject(name);
		if (parent)
			g.transform.parent = parent.transform;
		return g;
	}

	static GameObject Panel(string name) {
		GameObject g = Obj(name);
		g.SetActive(false);
		panels.Add(g);
		return g;
	}

	static GameObject Btn(string name, Action click, GameObject parent = null) {
		GameObject g = Obj(name, parent);
		g.AddComponent<Image>();
		g.AddComponent<Button>().onClick = click;
		return g;
	}

	static Text Txt(string name, string text) {
		Text t = Obj(name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject Audio(GameObject g, string clip) {
		g.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
		return g;
	}

	static void Collider(GameObject g, float x, float y) {
		g.transform.position = new Vector3(x, y, 0);
		// A 100 by 80 box centred on (x, y, 0), lying in the path of rays that run along +z from a
		// camera at negative z.
		g.AddComponent<BoxCollider>().size = new Vector3(100, 80, 1);
	}

	static void MainMenuScene() {
		panels.Clear();
		MainMenu m = Obj("Main Camera").AddComponent<MainMenu>();
		m.loading = Panel("Loading");
		m.playButton = Btn("Play", m.Play);
		m.moreappsButton = Btn("More Apps", m.MoreApps);
		Btn("Facebook", m.FaceBook);
		Btn("Feedback", m.SendFeedbackMail);
		m.exitDialog = Panel("Exit Dialog");
		m.exitDialogYesButton = Btn("Yes", m.exitYesButton, m.exitDialog);
		m.exitDialogNoButton = Btn("No", m.exitNoButton, m.exitDialog);
	}

	static void LevelSelectionScene() {
		panels.Clear();
		GameObject cam = Obj("Main Camera");
		cam.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		LevelSelection s = cam.AddComponent<LevelSelection>();
		s.loading = Panel("Loading");
		s.levelButton = new Button[10];
		for (int i = 0; i < 10; i++) {
			GameObject g = Btn("Level" + (i + 1), null);
			Obj("Lock", g);
			// Five columns 120 apart in two rows: Level1 sits at (160, 300), Level5 at (640, 300)
			// and Level6 at (160, 180). The 100-wide boxes leave gaps between buttons.
			Collider(g, 160 + 120 * (i % 5), 300 - 120 * (i / 5));
			LevelSelectionButton b = g.AddComponent<LevelSelectionButton>();
			b.maincamera = cam;
			s.levelButton[i] = g.GetComponent<Button>();
			s.levelButton[i].onClick = b.GetName;
		}
		s.backButton = Btn("Back", s.BackButton);
		Collider(s.backButton, 60, 440);
		// Skip has no collider, so a tap cannot reach it; only a click does.
		Btn("Skip", s.SkipFunction).transform.position = new Vector3(740, 440, 0);
		s.skipLevelDialog = Panel("Skip Dialog");
		Btn("Yes", s.skipyes, s.skipLevelDialog);
		Btn("No", s.skipNo, s.skipLevelDialog);
	}

	static void LevelScene() {
		panels.Clear();
		released.Clear();
		GameObject cam = Obj("Main Camera");
		cam.AddComponent<Camera>().transform.position = new Vector3(0, 5, -20);
		SmoothFollowCSharp follow = cam.AddComponent<SmoothFollowCSharp>();
		HudCamera h = cam.AddComponent<HudCamera>();
		h.mainCamera = cam;
		// Train sits at the origin, so Camera Target is at (0, 2, 0). Cab, at local (0, 1, 8)
		// under it, is at (0, 3, 8) before any rotation.
		h.target = Obj("Camera Target", Obj("Train"));
		h.target.transform.localPosition = new Vector3(0, 2, 0);
		Obj("Cab", h.target).transform.localPosition = new Vector3(0, 1, 8);
		follow.target = h.target.transform;
		h.throttle = Obj("Throttle").AddComponent<Slider>();
		released[h.throttle] = h.OnThrottleUp;
		h.Engine = Audio(Obj("Engine"), "engine");
		h.horn = Audio(Btn("Horn", h.Horn), "horn");
		h.brake = Btn("Brake", h.HandBreak).GetComponent<Button>();
		h.pressedBrake = new Sprite { name = "pressed brake" };
		h.speed = Txt("Speed", "0 mph");
		h.time = Txt("Time", "0 sec");
		h.pauseMenu = Panel("Pause Menu");
		Btn("Resume", h.Resume, h.pauseMenu);
		Btn("Home", h.Home, h.pauseMenu);
		Btn("Restart", h.Restart, h.pauseMenu);
		h.loading = Panel("Loading");
		h.transparentScreen = Panel("Transparent Screen");
		h.volumeOn = Btn("Volume On", h.SoundOn);
		h.volumeOff = Btn("Volume Off", h.SoundOff);
		h.volumeOff.SetActive(false);
		h.skipDialogue = Panel("Skip Dialog");
		Btn("Yes", h.skipYes, h.skipDialogue);
		Btn("No", h.skipNo, h.skipDialogue);
		Btn("Skip", h.skip);
		Btn("Pause", h.Pause);
		Btn("Camera", h.camera);
		Btn("Target", follow.Target);
	}

	static void GameOverScene() {
		panels.Clear();
		GameOver g = Audio(Obj("Main Camera"), "none").AddComponent<GameOver>();
		g.crash = Panel("Crash");
		g.timeUp = Panel("Time Up");
		g.levelComplete = Panel("Level Complete");
		g.skipDialog = Panel("Skip Dialog");
		g.RateUsDialogue = Panel("Rate Us");
		Btn("Yes", g.rateUsDialogueYesBtn, g.RateUsDialogue);
		Btn("No", g.rateUsDialogueNoBtn, g.RateUsDialogue);
		// Earning keeps New Text when an older level is finished again, as a test expects.
		g.earningTxt = Txt("Earning", "New Text");
		g.timeTxt = Txt("Time", "New Text");
		g.totalEarningTxt = Obj("Total Earning");
		g.levelCompleteClip = new AudioClip { name = "level complete" };
		g.gameoverclip = new AudioClip { name = "game over" };
		g.nextButton = Btn("Next", g.Next);
		g.nextButton.SetActive(false);
		Btn("Menu", g.Menu);
		Btn("Restart", g.Restart);
		g.loading = Panel("Loading");
	}
}
