/*
 * Runs a checkpoint trigger that reacts only to the object named passenger_airliner_a320. A normal
 * checkpoint asks GameLogic to show the next checkpoint and then destroys itself. A final
 * checkpoint starts the win coroutine.
 */
using UnityEngine;

public class CheckpointManager : MonoBehaviour {

	public bool isNormalCheckpoint;
	public bool isFinalCheckpoint;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "passenger_airliner_a320") {

			Debug.Log ("checkpoint");

			if (isNormalCheckpoint) {
				GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().GetNextCheckpoint ();
				Destroy (gameObject);
			}

			if (isFinalCheckpoint) {
				StartCoroutine(GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().WinGame ());
			}
		}
	}
}
