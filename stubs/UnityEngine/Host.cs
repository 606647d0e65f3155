// Stand-in for the Unity engine's player loop and its static services (time, input, scenes,
// resources, screen, application, log). Host is the stand-in's own class, not Unity's: the
// program that plays Unity's part registers its scenes with it and runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<GameObject> roots = new List<GameObject>();
		public static bool quit;
		internal static readonly List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float at, int frame)> routines = new List<(MonoBehaviour, IEnumerator, float, int)>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static int loaded = -1, pending = -1;
		static int frames;

		// The stand-in's: registers the code that builds the scene of a build index.
		public static void AddScene(int index, Action build)
		{
			scenes[index] = build;
		}

		// The stand-in's: runs one frame of dt seconds, as Unity's player loop does; press, where
		// given, is a button press that the frame's event system hands on after Start.
		public static void Frame(float dt, Action press = null)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.now += Time.deltaTime;
			frames++;
			roots.ToList().ForEach(Wake);
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			press?.Invoke();
			Physics2D.Step();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
			{
				Send(b, "Update");
			}
			foreach (var r in routines.ToList())
			{
				// A routine goes on no earlier than the frame after the one that left it.
				if (!r.owner || r.at <= Time.now && r.frame < frames)
				{
					routines.Remove(r);
					if (r.owner)
					{
						Resume(r.owner, r.routine);
					}
				}
			}
			foreach (var d in destroys.Where(d => d.at <= Time.now).ToList())
			{
				destroys.Remove(d);
				if (d.obj)
				{
					d.obj.Kill();
				}
			}
			Input.Clear();
			if (pending >= 0)
			{
				loaded = pending;
				pending = -1;
				foreach (GameObject g in roots.ToList())
				{
					g.Kill();
				}
				routines.Clear();
				destroys.Clear();
				scenes[loaded]();
				roots.ToList().ForEach(Wake);
			}
		}

		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext())
			{
				float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
				routines.Add((owner, routine, Time.now + wait, frames));
			}
		}

		// Awake for each behaviour of an active object that has not had it yet.
		internal static void Wake(GameObject root)
		{
			foreach (MonoBehaviour b in Active(root).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Send(b, "Awake");
			}
		}

		internal static IEnumerable<GameObject> Active()
		{
			return roots.ToList().SelectMany(Active);
		}

		static IEnumerable<GameObject> Active(GameObject g)
		{
			if (!g.activeInHierarchy)
			{
				return Enumerable.Empty<GameObject>();
			}
			return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Active(c.gameObject)));
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Active().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
		}

		// Calls a message method, private or public, as Unity finds it by name.
		internal static void Send(MonoBehaviour b, string message, object arg = null)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && b)
			{
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		internal static float now;
	}

	public enum KeyCode
	{
		None,
		Escape
	}

	public static class Input
	{
		static bool down, up;
		static KeyCode keyUp;
		public static Vector3 mousePosition { get; private set; }

		// The stand-in's: sets the input that the next frame sees.
		public static void SetNext(bool mouseDown, bool mouseUp, Vector3 position, KeyCode released = KeyCode.None)
		{
			down = mouseDown;
			up = mouseUp;
			mousePosition = position;
			keyUp = released;
		}

		internal static void Clear()
		{
			down = up = false;
			keyUp = KeyCode.None;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && down;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && up;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key == keyUp;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// The stand-in's: registers a prefab under the name that Resources.Load finds it by.
		public static void Add(string name, GameObject prefab)
		{
			prefabs[name] = prefab;
		}

		public static Object Load(string name)
		{
			return prefabs[name];
		}
	}

	public struct Scene
	{
		public int buildIndex;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
		public static int height { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static string identifier { get; set; }
		public static string productName { get; set; }

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			Host.quit = true;
		}

		public static void LoadLevel(int index)
		{
			SceneManagement.SceneManager.LoadScene(index);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return FindObjectOfType<Camera>(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int index)
		{
			Host.pending = index;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Host.loaded };
		}
	}
}
