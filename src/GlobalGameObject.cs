/*
 * Keeps one object alive across scene loads; any later copy destroys itself in Awake. On first
 * run, when the marker key is absent, it writes the initial lock state for levels 1 to 10. Only
 * level 1 is unlocked (0) and the rest are locked (1).
 */
using UnityEngine;

public class GlobalGameObject : MonoBehaviour 
{
	private static GlobalGameObject instance = null;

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
		if (!PlayerPrefs.HasKey ("settingsDone13222")) {

			PlayerPrefs.SetInt ("settingsDone13222", 2000);

			PlayerPrefs.SetInt ("level1Locked", 0);
			PlayerPrefs.SetInt ("level2Locked", 1);
			PlayerPrefs.SetInt ("level3Locked", 1);
			PlayerPrefs.SetInt ("level4Locked", 1);
			PlayerPrefs.SetInt ("level5Locked", 1);
			PlayerPrefs.SetInt ("level6Locked", 1);
			PlayerPrefs.SetInt ("level7Locked", 1);
			PlayerPrefs.SetInt ("level8Locked", 1);
			PlayerPrefs.SetInt ("level9Locked", 1);
			PlayerPrefs.SetInt ("level10Locked", 1);

			PlayerPrefs.Save ();
		}

		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this) {

			instance = null;
		}
	}
}
