// Stand-in for the Unity engine's services: time, prefs, application, input, screen, log, audio,
// camera rays and box colliders, and the phone's Java side (each Java call is printed).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Held in memory only and emptied by PlayerLoop.Reset, whereas Unity writes prefs to disk
		/// so they outlast the process.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => prefs.TryGetValue(key, out object v) && v is float f ? f : 0f;
		public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application {
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName => PlayerLoop.scenes[loadedLevel].name;
		/// <summary>
		/// Always LinuxPlayer in this stub, whereas Unity reports the platform that is actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static void LoadLevel(int index) { PlayerLoop.pending = index; }
		public static void LoadLevel(string name) {
			int index = PlayerLoop.scenes.FindIndex(s => s.name == name);
			if (index < 0)
				Debug.Log("Scene '" + name + "' is not in the build");
			else
				LoadLevel(index);
		}
		/// <summary>
		/// Prints the URL instead of opening it, as Unity would.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
		public static void Quit() {
			Console.WriteLine("Application quit");
			PlayerLoop.quit = true;
		}
	}

	public enum KeyCode { Escape }

	// Set by the start for one frame.
	public static class Input {
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> lastFrame = new HashSet<KeyCode>();
		public static bool mouseUp;
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastFrame.Contains(key);
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		internal static void EndFrame() {
			lastFrame = new HashSet<KeyCode>(keys);
			keys.Clear();
			mouseUp = false;
		}
	}

	public static class Screen {
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static void SetResolution(int width, int height, bool fullscreen) {
			// Takes effect at once, whereas Unity applies a resolution change when the current
			// frame ends.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message); }
	}

	public class HideInInspector : Attribute { }

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;

		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound: " + clip.name); }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	// Orthographic, one world unit a pixel: the screen point (x, y) looks along +z from (x, y, camera z).
	public class Camera : Behaviour {
		public static Camera main => Object.FindObjectOfType<Camera>();
		public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Collider : Component { }

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics {
		// The nearest box (centred on its transform) that the ray enters.
		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>()) {
				Vector3 min = box.transform.position - box.size * 0.5f, max = box.transform.position + box.size * 0.5f;
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					float o = ray.origin[i], d = ray.direction[i];
					if (d == 0) {
						if (o < min[i] || o > max[i])
							far = -1;
						continue;
					}
					near = Math.Max(near, Math.Min((min[i] - o) / d, (max[i] - o) / d));
					far = Math.Min(far, Math.Max((min[i] - o) / d, (max[i] - o) / d));
				}
				// Because near starts at 0, a ray that starts inside a box hits it at distance 0;
				// Unity's Raycast does not report a collider that contains the ray's origin.
				if (near <= far && near < nearest) {
					nearest = near;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}

	public class AndroidJavaObject {
		protected readonly string reference;

		public AndroidJavaObject(string reference) { this.reference = reference; }
		protected string Invoke(string method, object[] args) {
			string call = reference + "." + method + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")";
			Console.WriteLine("Java: " + call);
			return call;
		}
		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { Console.WriteLine("Java: class " + className); }
		public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject => (T)new AndroidJavaObject(Invoke(methodName, args));
	}
}
