/*
 * Each frame, once scene 2 is fully streamed, resets the time scale to 1 and loads that scene.
 */
using UnityEngine;

public class Loading : MonoBehaviour 
{
	void Update()
	{
		if (Application.GetStreamProgressForLevel (2) == 1f) {
			
			Time.timeScale = 1f;

			Application.LoadLevel (2);
		}
	}
}
