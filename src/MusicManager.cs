/*
 * Plays music from a single instance that persists across scenes. Update restarts playback
 * whenever the AudioSource isn't playing. changeMusic advances to the next song and wraps to 0
 * after the last one. pauseMusic and resumeMusic disable and enable the AudioSource rather than
 * pausing it.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour 
{
	public AudioClip[] songs;
	public int currentSong;

	private static MusicManager instance = null;

	void Awake()
	{
		if (instance) 
		{
			DestroyImmediate (gameObject);
		} else 
		{
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
	}

	void Start()
	{
		DontDestroyOnLoad (gameObject);
	}

	void Update()
	{
		if (!GetComponent<AudioSource> ().isPlaying) {
			// The modulo keeps currentSong inside the array; for example, with 3 songs, 5 becomes
			// 2.
			currentSong = currentSong % songs.Length;
			GetComponent<AudioSource> ().clip = songs [currentSong];
			GetComponent<AudioSource> ().Play ();
		}
	}

	void OnDestroy()
	{
		if (instance == this) {

			instance = null;
		}
	}

	public void pauseMusic()
	{
		gameObject.GetComponent<AudioSource> ().enabled = false;
	}

	public void resumeMusic()
	{
		gameObject.GetComponent<AudioSource> ().enabled = true;
	}

	public void changeMusic()
	{
		GetComponent<AudioSource> ().Stop ();

		if (currentSong < songs.Length - 1) {
			currentSong++;
		} else {
			currentSong = 0;
		}

		GetComponent<AudioSource> ().clip = songs [currentSong];
		GetComponent<AudioSource> ().Play ();
	
	}

}
