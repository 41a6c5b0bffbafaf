/*
 * Sets takenOff when this trigger leaves any collider other than SpawnPoint or one tagged Runway.
 * Nothing here resets it.
 */
using UnityEngine;

public class TakenOffBoolLogic : MonoBehaviour {

	[HideInInspector]
	public bool takenOff;

	void Start () {
	
	}
	
	void Update () {

	}

	public void OnTriggerExit(Collider other)
	{
		if (other.gameObject.name == "SpawnPoint" || other.gameObject.tag == "Runway") {
			return;
		} else {

			Debug.Log (other.gameObject.name);

			takenOff = true;
		}
	}
}
