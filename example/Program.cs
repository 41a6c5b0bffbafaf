// The host: does Unity's part for the game's scripts. It loads scene 0, then carries out one command a line
// from standard input (see README.md) until the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

Host.Start ();
string line;
// Each line is one command; Console.ReadLine gives null once standard input ends, which stops the
// loop.
while ((line = Console.ReadLine ()) != null) {
	Host.Do (line);
}

public static class Host {

	public static void Start ()
	{
		Scenes.Register ();
		Application.LoadLevel (0);
		// LoadLevel only records scene 0 as pending, so this first frame is what builds it and
		// runs its Awake and Start calls; without it the first command would find nothing live.
		Engine.Frame ();
	}

	public static void Do (string line)
	{
		// Runs of spaces give no empty words, so a blank line yields zero words and falls to the
		// empty case.
		string[] word = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (word.Length == 0 ? "" : word [0]) {
			case "":
				break;
			case "frames":
				// A count of 0 or less runs no frame; a missing count throws, and the catch below
				// prints the message.
				for (int i = int.Parse (word [1]); i > 0; i--) {
					Engine.Frame ();
				}
				break;
			case "tap":
				// Picks the first live script, in creation order, whose type has a public method
				// by that name, and calls it with no arguments.
				MonoBehaviour script = Engine.Live.OfType<MonoBehaviour> ().FirstOrDefault (s => s.GetType ().GetMethod (word [1]) != null);
				if (script == null) {
					throw new ArgumentException ("no live script has " + word [1]);
				}
				script.GetType ().GetMethod (word [1]).Invoke (script, null);
				break;
			case "key":
				// The key is cleared at the end of the next frame, so a following frames command
				// is needed for scripts to see it.
				Engine.KeyDown (Enum.Parse<KeyCode> (word [1]));
				break;
			case "throttle":
				Live<Slider> ().value = Number (word [1]);
				break;
			case "stick":
				FlightSystem flight = Live<FlightSystem> ();
				flight.xValue = Number (word [1]);
				flight.yValue = Number (word [2]);
				break;
			case "enter":
				Trigger (word, "OnTriggerEnter");
				break;
			case "exit":
				Trigger (word, "OnTriggerExit");
				break;
			case "hit":
				Collide (word, "OnCollisionEnter");
				break;
			case "leave":
				Collide (word, "OnCollisionExit");
				break;
			case "show":
				Show ();
				break;
			default:
				Console.WriteLine ("unknown command: " + word [0]);
				break;
			}
		} catch (Exception e) {
			// Methods called through reflection wrap their exceptions in
			// TargetInvocationException, so the inner one's message is printed instead.
			Console.WriteLine ("cannot do \"" + line + "\": " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	static float Number (string text)
	{
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	static T Live<T> ()
	{
		T found = Engine.Live.OfType<T> ().FirstOrDefault ();
		if (found == null) {
			throw new ArgumentException ("no " + typeof (T).Name + " in this scene");
		}
		return found;
	}

	static GameObject Named (string name)
	{
		// Find only matches active objects, so an inactive one, such as a later checkpoint, reads
		// as unknown.
		GameObject found = GameObject.Find (name);
		if (found == null) {
			throw new ArgumentException ("unknown object " + name);
		}
		return found;
	}

	static void Trigger (string[] word, string message)
	{
		GameObject a = Named (word [1]), b = Named (word [2]);
		a.SendMessage (message, b.GetComponent<Collider> ());
		b.SendMessage (message, a.GetComponent<Collider> ());
	}

	static void Collide (string[] word, string message)
	{
		GameObject a = Named (word [1]), b = Named (word [2]);
		a.SendMessage (message, new Collision { gameObject = b });
		b.SendMessage (message, new Collision { gameObject = a });
	}

	static void Show ()
	{
		Console.WriteLine ("scene " + Engine.scene + " timeScale " + Time.timeScale);
		foreach (Component component in Engine.Live) {
			if (component is Text text) {
				Console.WriteLine (text.name + ": " + text.text);
			} else if (component is Image image) {
				Console.WriteLine (image.name + ": " + (image.sprite ? image.sprite.name : ""));
			} else if (component is AudioSource source && source.isPlaying) {
				Console.WriteLine (source.name + ": playing " + source.clip.name);
			}
		}
	}
}
