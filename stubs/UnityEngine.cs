// Stand-in for the Unity engine, not the real one: only the members that the game's scripts, the
// example and the tests call, behaving as Unity does for them. Engine, at the end, is the host part
// that plays the Unity player's loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// The object leaves the scene at the end of the current frame.
		public static void Destroy(GameObject obj)
		{
			Engine.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(GameObject obj)
		{
			obj.destroyed = true;
			Engine.scene.Remove(obj);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.transform.position = position;
			return copy;
		}

		public static implicit operator bool(Object obj)
		{
			return obj is not null && !obj.destroyed;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		// As in Unity, an error in the constructor or a field initializer is printed and the
		// component is kept, with the fields that were not set left at their defaults.
		public T AddComponent<T>() where T : Component, new()
		{
			var component = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
			component.gameObject = this;
			Engine.constructing = true;
			Engine.Guard(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null));
			Engine.constructing = false;
			components.Add(component);
			return component;
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public void SetActive(bool value)
		{
			if (activeSelf && !value)
			{
				foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => b.enabled))
					Engine.Call(behaviour, "OnDisable");
			}
			activeSelf = value;
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				received |= Engine.Call(behaviour, methodName);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			return Engine.scene.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.scene.Where(o => o.activeSelf && o.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Behaviour : Component
	{
		// Engine state in Unity, so it holds even where a constructor failed before reaching here.
		bool disabled;

		public bool enabled { get => !disabled; set => disabled = !value; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		// Runs the routine at once up to its first yield.
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Step(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.waits.RemoveAll(w => w.owner == this);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Engine.time + time));
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index)
		{
			Engine.pendingLoad = index;
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		// There is no browser here: the address is printed.
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	// Values are kept in a small text file in the working directory, so they last between runs.
	public static class PlayerPrefs
	{
		const string FileName = "playerprefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values => values ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => NotConstructing(nameof(HasKey)).ContainsKey(key);

		public static int GetInt(string key) => NotConstructing(nameof(GetInt)).TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			NotConstructing(nameof(SetInt))[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		// Unity refuses PlayerPrefs in a MonoBehaviour constructor or field initializer.
		static Dictionary<string, int> NotConstructing(string method)
		{
			if (Engine.constructing)
				throw new UnityException(method + " may not be called from a constructor or field initializer; call it in Awake or Start.");
			return Values;
		}

		static void Save()
		{
			File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString() => $"({x}, {y}, {z})";
	}

	public struct Quaternion
	{
		public static Quaternion identity => default;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	// The host part: plays the Unity player's loop for the example and the tests. Each frame runs
	// Start (once), the input, Update, due coroutines and Invokes, destroys, then a pending LoadLevel.
	public static class Engine
	{
		const float FrameStep = 0.02f;
		const double Epsilon = 1e-6;
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> waits = new List<(MonoBehaviour, IEnumerator, double)>();
		internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static double time;
		internal static int? pendingLoad;
		internal static bool constructing;

		public static bool QuitRequested { get; internal set; }

		public static void Register(int index, Action build)
		{
			builders[index] = build;
		}

		// The new scene gets its Start calls at once, so it is ready before the next input.
		public static void Load(int index)
		{
			scene.Clear();
			destroyQueue.Clear();
			waits.Clear();
			invokes.Clear();
			pendingLoad = null;
			Application.loadedLevel = index;
			builders[index]();
			StartAll();
		}

		public static void Run(float seconds)
		{
			for (int frames = (int)Math.Round(seconds / FrameStep); frames > 0; frames--)
				Frame();
		}

		public static void Frame(Action input = null)
		{
			Time.deltaTime = FrameStep * Time.timeScale;
			time += Time.deltaTime;
			StartAll();
			if (input != null)
				Guard(input);
			foreach (var behaviour in Live())
				Call(behaviour, "Update");
			foreach (var wait in waits.Where(w => w.at <= time + Epsilon).ToList())
			{
				if (waits.Remove(wait))
					Step(wait.owner, wait.routine);
			}
			foreach (var invoke in invokes.Where(i => i.at <= time + Epsilon).ToList())
			{
				if (invokes.Remove(invoke))
					Call(invoke.owner, invoke.method);
			}
			destroyQueue.ForEach(Object.DestroyImmediate);
			destroyQueue.Clear();
			if (pendingLoad is int index)
				Load(index);
		}

		static List<MonoBehaviour> Live()
		{
			return scene.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		static void StartAll()
		{
			foreach (var behaviour in Live().Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Start");
			}
		}

		// Advances a coroutine to its next yield; a WaitForSeconds resumes it after that much scaled time.
		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			bool running = false;
			Guard(() => running = routine.MoveNext());
			if (running)
				waits.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// Calls a method by name, whatever its access; false when the behaviour has none.
		internal static bool Call(MonoBehaviour target, string methodName)
		{
			var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return false;
			Guard(() => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null));
			return true;
		}

		// Script errors are printed and the frame goes on, as in Unity's console.
		internal static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}
}
