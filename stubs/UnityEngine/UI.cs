// Stand-in of Unity's UI (not Unity's code): Slider, Text, Image and Canvas, with only what the game's
// scripts call. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		float current;
		public readonly SliderEvent onValueChanged = new SliderEvent ();

		/// <summary>Kept within 0 to 1; a new value calls the onValueChanged listeners.</summary>
		public float value {
			get { return current; }
			set {
				value = Math.Clamp (value, 0f, 1f);
				if (value != current) {
					current = value;
					onValueChanged.Invoke (value);
				}
			}
		}
	}

	public class SliderEvent
	{
		Action<float> listeners;

		public void AddListener (Action<float> call)
		{
			listeners += call;
		}

		internal void Invoke (float value)
		{
			listeners?.Invoke (value);
		}
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Canvas : Behaviour
	{
	}
}
