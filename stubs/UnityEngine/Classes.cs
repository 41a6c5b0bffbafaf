// Stand-in of the Unity engine (not Unity's code): the small classes the game's scripts call. No physics,
// rendering or sound output: contacts come from the host, and an AudioSource only keeps whether it plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool useGravity = true;
	}

	public class Collider : Component
	{
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		bool playing;

		// Enabling starts it, as with Unity's default playOnAwake; disabling stops it.
		public override bool enabled {
			get { return base.enabled; }
			set {
				bool wasEnabled = base.enabled;
				base.enabled = value;
				if (!value) {
					Stop ();
				} else if (!wasEnabled) {
					Play ();
				}
			}
		}

		public bool isPlaying { get { return playing && enabled && gameObject.activeInHierarchy; } }

		public void Play ()
		{
			playing = enabled && clip != null;
		}

		public void Stop ()
		{
			playing = false;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	/// <summary>
	/// Whole numbers by key, kept in the text file Engine.prefsPath, one "key=value" a line.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string loadedPath;

		static Dictionary<string, int> Values {
			get {
				if (loadedPath != Engine.prefsPath) {
					loadedPath = Engine.prefsPath;
					values = File.Exists (loadedPath)
						? File.ReadAllLines (loadedPath).Select (line => line.Split ('=')).ToDictionary (pair => pair [0], pair => int.Parse (pair [1]))
						: new Dictionary<string, int> ();
				}
				return values;
			}
		}

		public static int GetInt (string key)
		{
			int value;
			Values.TryGetValue (key, out value);
			return value;
		}

		public static void SetInt (string key, int value)
		{
			Values [key] = value;
		}

		public static bool HasKey (string key)
		{
			return Values.ContainsKey (key);
		}

		public static void Save ()
		{
			File.WriteAllLines (Engine.prefsPath, Values.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Application
	{
		/// <summary>Carried out at the start of the next frame.</summary>
		public static void LoadLevel (int index)
		{
			Engine.pendingLevel = index;
		}

		public static float GetStreamProgressForLevel (int levelIndex)
		{
			return Engine.scenes.ContainsKey (levelIndex) ? 1f : 0f;
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get { return timeScale / 60f; } }
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown (KeyCode key)
		{
			return Engine.keys.Contains (key);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header)
		{
		}
	}
}
