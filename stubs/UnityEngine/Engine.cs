// Stand-in of the Unity engine (not Unity's code): the frame loop, and the few members a host uses to run
// the game (scene builders, one frame, a key press, the PlayerPrefs file, what is live now).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>The host's builder of each scene, by the number the scripts load it with.</summary>
		public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action> ();
		public static string prefsPath = "PlayerPrefs.txt";
		public static int scene = -1;

		internal static int pendingLevel = -1;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour> ();
		internal static readonly List<Object> destroying = new List<Object> ();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo> ();
		static double time;
		static int frameCount;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double until;
			public int frame;
		}

		/// <summary>Every component of every object active in the hierarchy.</summary>
		public static Component[] Live { get { return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).ToArray (); } }

		/// <summary>The key is down during the next frame.</summary>
		public static void KeyDown (KeyCode key)
		{
			keys.Add (key);
		}

		/// <summary>Destroys every object and forgets all that is pending, as at the program's start.</summary>
		public static void Reset ()
		{
			foreach (GameObject o in objects.Where (o => o.transform.parent == null).ToArray ()) {
				Remove (o);
			}
			routines.Clear ();
			destroying.Clear ();
			keys.Clear ();
			pendingLevel = scene = -1;
			Time.timeScale = 1f;
		}

		public static void Frame ()
		{
			if (pendingLevel >= 0) {
				scene = pendingLevel;
				pendingLevel = -1;
				foreach (GameObject o in objects.Where (o => o.transform.parent == null && !o.kept).ToArray ()) {
					Remove (o);
				}
				scenes [scene] ();
			}
			foreach (Behaviour behaviour in Ready (b => !b.awoken)) {
				behaviour.awoken = true;
				Call (behaviour, "Awake", null);
			}
			foreach (Behaviour behaviour in Ready (b => b.awoken && !b.started && b.enabled)) {
				behaviour.started = true;
				Call (behaviour, "Start", null);
			}
			foreach (Behaviour behaviour in Ready (b => b.started && b.enabled)) {
				Call (behaviour, "Update", null);
			}
			foreach (Routine routine in routines.ToArray ()) {
				if (frameCount > routine.frame && time >= routine.until) {
					Step (routine);
				}
			}
			foreach (Object o in destroying.ToArray ()) {
				Remove (o);
			}
			destroying.Clear ();
			keys.Clear ();
			frameCount++;
			time += Time.deltaTime;
		}

		// Checked as each one comes, so that what an earlier call destroyed or hid is passed over.
		static IEnumerable<Behaviour> Ready (Func<Behaviour, bool> test)
		{
			foreach (Behaviour behaviour in behaviours.ToArray ()) {
				if (behaviour && behaviour.gameObject.activeInHierarchy && test (behaviour)) {
					yield return behaviour;
				}
			}
		}

		/// <summary>Calls the named message, whatever its access, as Unity does; an exception is logged, and the frame goes on.</summary>
		internal static void Call (Behaviour behaviour, string name, object argument)
		{
			MethodInfo method;
			if (!messages.TryGetValue ((behaviour.GetType (), name), out method)) {
				method = behaviour.GetType ().GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages [(behaviour.GetType (), name)] = method;
			}
			try {
				method?.Invoke (behaviour, method.GetParameters ().Length == 0 ? null : new [] { argument });
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine (e.InnerException);
			}
		}

		internal static void Run (MonoBehaviour owner, IEnumerator body)
		{
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add (routine);
			Step (routine);
		}

		// Runs the coroutine to its next yield; it stops when its behaviour is destroyed.
		static void Step (Routine routine)
		{
			if (!routine.owner || !routine.body.MoveNext ()) {
				routines.Remove (routine);
				return;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.until = time + (wait == null ? 0 : wait.seconds);
			routine.frame = frameCount;
		}

		internal static void Remove (Object o)
		{
			if (!o) {
				return;
			}
			if (o is Component component) {
				component.destroyed = true;
				component.gameObject.components.Remove (component);
				if (component is Behaviour behaviour) {
					behaviours.Remove (behaviour);
					Call (behaviour, "OnDestroy", null);
				}
				return;
			}
			GameObject gameObject = (GameObject)o;
			foreach (Transform child in gameObject.transform) {
				Remove (child.gameObject);
			}
			gameObject.transform.parent = null;
			gameObject.destroyed = gameObject.transform.destroyed = true;
			objects.Remove (gameObject);
			foreach (Component each in gameObject.components.ToArray ()) {
				Remove (each);
			}
		}
	}
}
