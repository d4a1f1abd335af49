// The host's side of the engine stand-in (not an engine API): it holds the scene's objects,
// steps one frame at a time with the delta time the caller gives, sends the physics engine's
// collision and trigger messages when a run asks, and keeps what the game asked of the engine
// (the log, the scene to load, quitting, sounds played, calls into the Java plugin).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<Object> sPendingDestroy = new List<Object>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		public static int frameCount;
		public static List<string> log = new List<string>();
		/// <summary>The scene the game asked for with Application.LoadLevel, or null.</summary>
		public static string loadedLevel;
		public static bool quit;
		/// <summary>Clip names played through AudioSource.PlayOneShot, in order.</summary>
		public static List<string> sounds = new List<string>();
		/// <summary>Static fields the Java plugin exposes, by "class.field".</summary>
		public static Dictionary<string, object> javaStatics = new Dictionary<string, object>();
		/// <summary>Calls made into the Java plugin, as "class.method(args)".</summary>
		public static List<string> javaCalls = new List<string>();

		/// <summary>Ends the scene (every object compares equal to null) and restores the host settings of a desktop player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sObjects)
			{
				go.mDestroyed = true;
				foreach (Component c in go.mComponents) c.mDestroyed = true;
			}
			sObjects.Clear();
			sPendingDestroy.Clear();
			sCoroutines.Clear();
			frameCount = 0;
			log.Clear();
			loadedLevel = null;
			quit = false;
			sounds.Clear();
			javaStatics.Clear();
			javaCalls.Clear();
			Time.deltaTime = 0f;
			Time.time = 0f;
			Screen.width = 320;
			Screen.height = 480;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.systemLanguage = SystemLanguage.English;
			Application.dataPath = "/tmp/billiards/Data";
			Application.isPlaying = true;
			iPhoneSettings.model = "iPhone";
			iPhoneSettings.generation = iPhoneGeneration.iPhone4;
			Input.mousePosition = Vector3.zero;
			Input.mouseButton = false;
			Input.touches = new Touch[0];
			Binding.language = "en";
			Binding.locale = "US";
			Binding.calls.Clear();
			OpenFeintFacade.submitted.Clear();
			RankingDialog.lastScore = -1;
			PlayerPrefs.DeleteAll();
		}

		/// <summary>One frame: Start, FixedUpdate, Update, coroutines, OnGUI, then pending destroys.</summary>
		public static void Step(float deltaTime)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in sObjects.ToArray())
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
				}
			}
			foreach (MonoBehaviour s in scripts)
			{
				if (Alive(s) && !s.mStarted)
				{
					s.mStarted = true;
					Send(s, "Start");
				}
			}
			foreach (string message in new[] { "FixedUpdate", "Update" })
			{
				foreach (MonoBehaviour s in scripts)
				{
					if (Alive(s)) Send(s, message);
				}
			}
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (!co.mOwner || co.mStepFrame == frameCount || Time.time + 1e-4f < co.mWaitUntil) continue;
				if (!StepCoroutine(co)) sCoroutines.Remove(co);
			}
			foreach (MonoBehaviour s in scripts)
			{
				if (Alive(s)) Send(s, "OnGUI");
			}
			DestroyPending();
			Input.EndFrame();
		}

		/// <summary>A prefab: an asset outside the scene, which gets no messages until Instantiate copies it.</summary>
		public static GameObject Prefab(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			sObjects.Remove(go);
			go.mAsset = true;
			go.transform.parent = parent;
			return go;
		}

		/// <summary>As the physics engine reports a contact: OnCollisionEnter to both objects.</summary>
		public static void Collide(GameObject a, GameObject b)
		{
			a.SendCollision(b);
			if (b) b.SendCollision(a);
		}

		/// <summary>As the physics engine reports a trigger entered: OnTriggerEnter to both.</summary>
		public static void Trigger(Collider trigger, Collider other)
		{
			trigger.gameObject.SendMessage("OnTriggerEnter", other);
			other.gameObject.SendMessage("OnTriggerEnter", trigger);
		}

		static void SendCollision(this GameObject go, GameObject other)
		{
			Collision c = new Collision();
			c.gameObject = other;
			go.SendMessage("OnCollisionEnter", c);
		}

		static bool Alive(MonoBehaviour s)
		{
			return s && s.gameObject && s.enabled;
		}

		internal static bool StepCoroutine(Coroutine co)
		{
			co.mStepFrame = frameCount;
			if (!co.mRoutine.MoveNext()) return false;
			WaitForSeconds wait = co.mRoutine.Current as WaitForSeconds;
			co.mWaitUntil = wait == null ? 0f : Time.time + wait.mSeconds;
			return true;
		}

		/// <summary>Calls a message method found by name on the most derived class declaring it.</summary>
		internal static void Send(MonoBehaviour target, string name, object arg = null)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return;
			m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
				if (found != null) break;
			}
			sMethods[key] = found;
			return found;
		}

		static void DestroyPending()
		{
			while (sPendingDestroy.Count > 0)
			{
				Object[] pending = sPendingDestroy.ToArray();
				sPendingDestroy.Clear();
				foreach (Object o in pending)
				{
					if (o is GameObject) DestroyObject((GameObject)o);
					else if (o is Component && o) DestroyComponent((Component)o);
				}
			}
		}

		static void DestroyObject(GameObject go)
		{
			if (!go) return;
			foreach (Transform child in go.transform) DestroyObject(child.gameObject);
			foreach (Component c in go.mComponents.ToArray()) DestroyComponent(c);
			go.mDestroyed = true;
			go.transform.parent = null;
			sObjects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnDestroy");
			c.mDestroyed = true;
			if (!(c is Transform)) c.gameObject.mComponents.Remove(c);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Screen
	{
		public static int width = 320;
		public static int height = 480;
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer,
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Spanish,
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string dataPath = "/tmp/billiards/Data";
		public static bool isEditor { get { return false; } }
		public static bool isPlaying = true;

		public static void LoadLevel(string name)
		{
			Engine.loadedLevel = name;
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.log.Add(message == null ? "Null" : message.ToString());
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host sets the pointer; button edges are taken against the last frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static Touch[] touches = new Touch[0];
		static bool sPrevButton;

		public static int touchCount { get { return touches.Length; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButton && !sPrevButton; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseButton && sPrevButton; }

		internal static void EndFrame()
		{
			sPrevButton = mouseButton;
		}
	}

	/// <summary>Values kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues = new Dictionary<string, object>();

		public static bool HasKey(string key) { return sValues.ContainsKey(key); }
		public static void SetInt(string key, int value) { sValues[key] = value; }
		public static int GetInt(string key) { object v; return sValues.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetString(string key, string value) { sValues[key] = value; }
		public static void DeleteAll() { sValues.Clear(); }
	}

	public class WaitForSeconds
	{
		internal float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}
}
