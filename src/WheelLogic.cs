/*
 * Decides crashes when a wheel trigger touches something. After takeoff, touching a Runway-tagged
 * collider with the gear down below speed 80, or touching FinalCheckpoint, marks the wheel as
 * landed. Any other contact before landing explodes the plane. Before takeoff, any contact with
 * the gear up also explodes it.
 */
using UnityEngine;

public class WheelLogic : MonoBehaviour {

	public GameObject takenOffBool;
	public bool landed;

	void Start () 
	{
		
	}
	
	void Update () 
	{
	
	}

	void OnTriggerEnter (Collider other)
	{
		if (takenOffBool.GetComponent<TakenOffBoolLogic>().takenOff) {
			// && binds tighter than ||, so touching FinalCheckpoint counts as a landing regardless
			// of gear or speed.
			if (other.gameObject.tag == "Runway" && GetComponentInParent<FlightSystem> ().landingGearBoolean && GetComponentInParent<FlightSystem> ().airplaneSpeed < 80f || other.gameObject.name == "FinalCheckpoint") {
				landed = true;
			} 
			else if (landed == false) {

				Debug.Log (other.gameObject.name);

				StartCoroutine (GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().LoseGame ());
				GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().Explode ();
			}
		}

		if (takenOffBool.GetComponent<TakenOffBoolLogic> ().takenOff == false && GetComponentInParent<FlightSystem>().landingGearBoolean == false)
		{
			Debug.Log (other.gameObject.name);

			StartCoroutine (GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().LoseGame ());
			GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().Explode ();
		}

	}
}
