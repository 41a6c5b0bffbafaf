// Stand-in of the Unity engine (not Unity's code): objects, components and behaviours, with only what the
// game's scripts call. Destroyed objects convert to false and compare equal to null, as in Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			bool aliveA = a, aliveB = b;
			return aliveA && aliveB ? ReferenceEquals (a, b) : aliveA == aliveB;
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object other)
		{
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static void Destroy (Object obj)
		{
			Engine.destroying.Add (obj);
		}

		public static void DestroyImmediate (Object obj)
		{
			Engine.Remove (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
			gameObject.transform.root.gameObject.kept = true;
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation)
		{
			// The copy's Awake waits for the next Engine.Frame, unlike Unity's Instantiate, which
			// runs it at once; components are shallow copies, so their references into the
			// original are not redirected to the copy as in Unity.
			GameObject copy = original.Copy (null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public readonly Transform transform;
		public string tag = "Untagged";
		internal bool kept;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			activeSelf = true;
			Engine.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			bool wasActive = activeSelf;
			activeSelf = value;
			// An AudioSource starts as its object turns active, as with Unity's default playOnAwake.
			if (value && !wasActive) {
				foreach (AudioSource source in components.OfType<AudioSource> ()) {
					source.Play ();
				}
			}
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			// Awake waits for the next Engine.Frame here, whereas Unity calls it within
			// AddComponent on an active object.
			Attach (component);
			return component;
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject Find (string name)
		{
			return Engine.objects.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public void SendMessage (string methodName, object value)
		{
			// When no behaviour has the method, nothing happens; Unity by default logs an error
			// for a missing receiver.
			foreach (Behaviour behaviour in components.OfType<Behaviour> ().ToArray ()) {
				Engine.Call (behaviour, methodName, value);
			}
		}

		void Attach (Component component)
		{
			component.gameObject = this;
			components.Add (component);
			if (component is Behaviour behaviour) {
				behaviour.awoken = behaviour.started = false;
				Engine.behaviours.Add (behaviour);
			}
		}

		internal GameObject Copy (Transform parent)
		{
			GameObject copy = new GameObject (parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component component in components) {
				copy.Attach (component.Copy ());
			}
			foreach (Transform child in transform) {
				child.gameObject.Copy (copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform level = transform; level != null; level = level.parent) {
				T component = level.gameObject.GetComponent<T> ();
				if (component != null) {
					return component;
				}
			}
			return default (T);
		}

		internal Component Copy ()
		{
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;

		public virtual bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Run (this, routine);
		}
	}
}
