// Stand-in for the Unity engine: what only the host needs, in one class. It loads a built scene,
// runs the frame loop at a fixed step and takes the input that the host feeds in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine { internal MonoBehaviour owner; internal IEnumerator body; internal float wakeat; internal int wakeframe; }

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> todestroy = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly HashSet<KeyCode> keysdown = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool playing;
		internal static int frame;
		internal static string click;
		internal static string prefspath = "playerprefs.txt";

		/// <summary>The Horizontal axis (keys held) and the device's tilt, as the host last set them.</summary>
		public static float Axis, Tilt;
		/// <summary>The OnGUI buttons drawn in the last frame.</summary>
		public static readonly List<string> Drawn = new List<string>();
		public static bool QuitCalled;

		public static string PrefsPath { get { return prefspath; } set { prefspath = value; PlayerPrefs.Reload(); } }
		public static IEnumerable<GameObject> Scene { get { return scene; } }

		/// <summary>Empties the scene before a new one is built.</summary>
		public static void Reset()
		{
			scene.Clear(); todestroy.Clear(); routines.Clear(); keysdown.Clear(); Drawn.Clear();
			playing = false; frame = 0; click = null; Axis = Tilt = 0; QuitCalled = false;
		}

		/// <summary>Keeps a built object and its children out of the scene, as a prefab.</summary>
		public static GameObject Prefab(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			root.Collect(all);
			foreach (GameObject go in all) { go.inscene = false; scene.Remove(go); }
			return root;
		}

		/// <summary>Awake and OnEnable of every active object, in creation order, once the scene is built.</summary>
		public static void Load()
		{
			playing = true;
			foreach (GameObject go in scene.ToArray()) if (go.activeself && go.inscene) Enable(go);
		}

		public static void Key(KeyCode key) { keysdown.Add(key); }
		public static void Click(string label) { click = label; }
		public static string Playing(Animation animation) { return animation.Current; }

		/// <summary>One frame: pending Start, trigger events, Update, coroutines, LateUpdate, OnGUI, destruction.</summary>
		public static void Step()
		{
			frame++;
			Each(null);
			foreach (GameObject go in scene.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is CharacterController cc)
					{
						cc.NewFrame();
						// Only CharacterControllers detect triggers here, and only the trigger's
						// object gets the messages, where Unity also messages the object that
						// entered.
						if (go.activeself && go.inscene && cc.enabled) cc.Triggers();
					}
			Each("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r) || frame < r.wakeframe || Time.time < r.wakeat - 0.0001f) continue;
				bool alive;
				try { alive = Advance(r); }
				catch (Exception e) { Report(e); alive = false; }
				if (!alive) routines.Remove(r);
			}
			Each("LateUpdate");
			Drawn.Clear();
			// OnGUI is called once per frame here, where Unity calls it for each GUI event, at
			// least once for layout and once for repaint; a click counts only in this one pass.
			Each("OnGUI");
			click = null;
			keysdown.Clear();
			foreach (Object o in todestroy.ToArray()) Remove(o);
			todestroy.Clear();
		}

		internal static bool Advance(Routine r)
		{
			if (!r.body.MoveNext()) return false;
			// Only WaitForSeconds holds a routine past the next frame; any other yielded value,
			// including a nested IEnumerator that Unity would wait on, resumes it one frame later.
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.wakeat = wait == null ? 0 : Time.time + wait.seconds;
			r.wakeframe = frame + 1;
			return true;
		}

		// Start runs before a script's first Update or LateUpdate.
		static void Each(string method)
		{
			foreach (GameObject go in scene.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || !mb.enabled || mb.destroyed || !go.activeself || !go.inscene) continue;
					if (!mb.started) { mb.started = true; Call(mb, "Start"); }
					if (method != null && mb.enabled && go.activeself && !mb.destroyed) Call(mb, method);
				}
			}
		}

		internal static void Call(MonoBehaviour mb, string method, object arg = null)
		{
			Type type = mb.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((type, method), out m))
				methods[(type, method)] = m = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			try
			{
				object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		static void Report(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static void Enable(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) Enable(c);
		}

		internal static void Enable(Component c)
		{
			if (!(c is MonoBehaviour mb) || !c.gameObject.activeself || c.destroyed) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && c.gameObject.activeself) Call(mb, "OnEnable");
		}

		internal static void SetActive(List<GameObject> all, bool state)
		{
			List<GameObject> changed = all.FindAll(go => go.activeself != state);
			foreach (GameObject go in changed) go.activeself = state;
			if (!playing) return;
			foreach (GameObject go in changed)
			{
				if (go.activeself != state || !go.inscene) continue;
				if (state) { Enable(go); continue; }
				routines.RemoveAll(r => r.owner.gameObject == go);
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
			}
		}

		/// <summary>
		/// Calls no OnDisable or OnDestroy, unlike Unity; it only marks the objects and components
		/// destroyed and drops their coroutines.
		/// </summary>
		static void Remove(Object o)
		{
			if (o.destroyed) return;
			if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				routines.RemoveAll(r => r.owner == c);
				return;
			}
			GameObject root = (GameObject)o;
			List<GameObject> all = new List<GameObject>();
			root.Collect(all);
			if (root.transform.parentTransform != null) root.transform.parentTransform.children.Remove(root.transform);
			foreach (GameObject go in all)
			{
				go.destroyed = true;
				go.inscene = false;
				scene.Remove(go);
				foreach (Component gc in go.components) gc.destroyed = true;
				routines.RemoveAll(r => r.owner.gameObject == go);
			}
		}
	}
}
