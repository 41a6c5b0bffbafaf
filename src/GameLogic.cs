/*
 * Sets up the selected level and handles win, loss and explosion for the airplane. Start reads
 * levelSelected from PlayerPrefs and activates the child of levelsContainer named Level_<n>. It
 * then moves the airplane's root to that level's SpawnPoint and finds its Arrow child. Each frame,
 * the arrow is pointed at the first child of the level's Checkpoints object. Checkpoints and crash
 * handlers call GetNextCheckpoint, WinGame, LoseGame and Explode.
 */
using UnityEngine;
using System.Collections;

public class GameLogic : MonoBehaviour {

	public GameObject airplane;
	public float[] planeYAngle;

	public GameObject levelsContainer;
	private GameObject currentLevelGameObject;
	private int levelSelected;
	private GameObject arrow;

	public GameObject explosionPrefab;

	public bool airplaneExploded;

	void Start()
	{
		levelSelected = PlayerPrefs.GetInt ("levelSelected");

		foreach (Transform child in levelsContainer.transform) {
			if (child.name == "Level_" + levelSelected) {
				child.gameObject.SetActive (true);
				currentLevelGameObject = child.gameObject;
			}
		}

		foreach (Transform levelChild in currentLevelGameObject.transform) {
			if (levelChild.name == "SpawnPoint") {
				airplane.transform.root.localPosition = new Vector3 (levelChild.position.x, levelChild.position.y, levelChild.position.z);
				// planeYAngle is indexed by level number minus one, so it needs an entry for every
				// level. The spawn point's own y angle is not used.
				airplane.transform.root.localEulerAngles = new Vector3 (levelChild.localEulerAngles.x, planeYAngle [levelSelected - 1], levelChild.localEulerAngles.z);
			}
		}

		foreach (Transform planeChild in airplane.transform) {
			if (planeChild.name == "Arrow") {
				arrow = planeChild.gameObject;
			}
		}
	}

	void Update()
	{
		if (!airplaneExploded) {
			foreach (Transform child in currentLevelGameObject.transform) {
				if (child.name == "Checkpoints") {
					// Only the first checkpoint child is targeted. This works because a reached
					// checkpoint destroys itself and the next one moves to index 0.
					arrow.GetComponent<LookAtTargetController> ().Target = child.GetChild (0).transform;
				}
			}
		} 
		else {

			// After an explosion, a new LoseGame coroutine starts every frame, and each one loads
			// scene 4 after two seconds.
			StartCoroutine (LoseGame ());

		}
	}

	public void GetNextCheckpoint()
	{
		foreach (Transform child in currentLevelGameObject.transform) {
			if (child.name == "Checkpoints") {
				// This runs before the calling checkpoint's deferred Destroy takes effect, so
				// index 1 is the checkpoint after the current one.
				child.GetChild (1).gameObject.SetActive (true);
			}
		}
	}

	public IEnumerator WinGame()
	{
		yield return new WaitForSeconds (2.0f);
		Application.LoadLevel (3);
	}

	public IEnumerator LoseGame()
	{
		yield return new WaitForSeconds (2.0f);
		Application.LoadLevel (4);
	}

	public void Explode()
	{
		Instantiate (explosionPrefab, airplane.transform.position, airplane.transform.rotation);

		GetComponent<AudioSource> ().enabled = true;

		airplaneExploded = true;

		foreach (Transform child in airplane.transform) 
		{
			if (child.name == "Plane") {
				child.gameObject.SetActive (false);
			}

			if (child.name == "Arrow") {
				child.gameObject.SetActive (false);
			}
		}

		// Removing FlightSystem stops that component's movement, input handling and crash checks.
		Destroy (airplane.GetComponent<FlightSystem>());
	
	}
}
