using UnityEngine;

/// <summary>
/// Plays the button click on its own AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour {

	public void playSound()
	{
		GetComponent<AudioSource> ().Play ();
	}
}
