// Stand-in for the Unity engine (not Unity itself): objects, components, scenes and the frame loop
// that run the game's scripts here, with only the members that src/, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		/// <summary>
		/// Tests false only for a null reference; in Unity, a destroyed object also tests false.
		/// </summary>
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		// Components on objects active in the hierarchy, as the engine finds them.
		public static T[] FindObjectsOfType<T>() where T : Component {
			return PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
		public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}
		public GameObject gameObject => this;
		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) { active = value; }
		/// <summary>
		/// Only attaches the component, whereas Unity runs Awake as soon as a script is added to an
		/// active object; here, Awake comes from the scene load.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Matches the exact name only, whereas Unity also accepts a hierarchy path with slashes.
		/// </summary>
		public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get => parentTransform;
			// Keeps localPosition, so the world position moves with the new parent; Unity's parent
			// setter keeps the world position instead.
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Quaternion rotation {
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
		}
		public Vector3 position {
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
		}
		public Vector3 eulerAngles => rotation.eulerAngles;
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(-MathF.Asin(d.y / d.magnitude) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public static void print(object message) { Debug.Log(message); }
		public void StartCoroutine(string methodName) {
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Coroutine c = new Coroutine { owner = this, name = methodName, routine = (IEnumerator)m.Invoke(this, null) };
			PlayerLoop.coroutines.Add(c);
			c.Step();
		}
		public void StopCoroutine(string methodName) {
			PlayerLoop.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
		}
		internal void Call(string message) {
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				PlayerLoop.Guard(() => m.Invoke(this, null));
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal float wait;

		internal void Step() {
			bool more = false;
			PlayerLoop.Guard(() => more = routine.MoveNext());
			if (!more)
				PlayerLoop.coroutines.Remove(this);
			else
				wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
		}
	}

	// What the engine itself does: the scenes in build order, loading them, and each frame's calls.
	public static class PlayerLoop {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int pending = -1;
		public static bool quit;

		public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

		public static void Reset() {
			objects.Clear();
			scenes.Clear();
			coroutines.Clear();
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			AudioListener.volume = 1;
			pending = -1;
			quit = false;
		}

		// Returns whether a scene was loaded at the end of it.
		public static bool Frame() {
			// A fixed, scaled 1/60 second per frame, whereas Unity measures the real time between
			// frames.
			Time.deltaTime = Time.timeScale / 60f;
			foreach (MonoBehaviour b in Scripts())
				if (!b.started) {
					b.started = true;
					b.Call("Start");
				}
			foreach (MonoBehaviour b in Scripts())
				b.Call("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (coroutines.Contains(c) && c.owner.enabled && c.owner.gameObject.activeInHierarchy && (c.wait -= Time.deltaTime) <= 0)
					c.Step();
			foreach (MonoBehaviour b in Scripts())
				b.Call("LateUpdate");
			Input.EndFrame();
			if (pending < 0)
				return false;
			Load();
			return true;
		}

		static MonoBehaviour[] Scripts() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();

		static void Load() {
			objects.Clear();
			coroutines.Clear();
			Application.loadedLevel = pending;
			pending = -1;
			scenes[Application.loadedLevel].build();
			// Awake runs here even for scripts on inactive objects; Unity calls it only once the
			// object is active.
			foreach (MonoBehaviour b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray())
				b.Call("Awake");
		}

		internal static void Guard(Action action) {
			try {
				action();
			} catch (Exception e) {
				Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
			}
		}
	}
}
