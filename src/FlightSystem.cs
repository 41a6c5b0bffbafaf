/*
 * Moves and steers the airplane each frame from throttle and stick input, switches rigidbody
 * gravity at speed thresholds, and sends crashes to GameLogic. The throttle slider's change
 * listener sets speedUp or speedDown. Update uses those flags to ramp airplaneSpeed toward
 * airplaneMaxSpeed × throttle. xValue and yValue are public and drive roll, pitch and yaw once the
 * plane is fast enough or airborne. onGround starts true and becomes false only when contact with
 * the runway-named collider ends. landingGearBoolean decides which collisions count as crashes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlightSystem : MonoBehaviour {

	[HideInInspector]
	public float xValue;
	[HideInInspector]
	public float yValue;

	[HideInInspector]
	public bool throttlePressed;

	private float currentSliderValue;
	private float previousSliderValue;
	private bool speedUp;
	private bool speedDown;

	public bool onGround = true;

	public bool landingGearBoolean = true;

	public GameObject airplane;

	public GameObject engineSound;

	public float airplaneSpeed;
	private float airplanePreviousSpeed;

	private float originalXAngle;
	private float originalYAngle;
	private float originalZAngle;

	private float planeRotation;

	public Slider throttle;

	[Header("Adjustable Settings")]
	public float airplaneMaxSpeed;
	public float airplaneBrakeForce;

	public string runwayName;

	public Text airspeedText;
	public Text altitudeText;

	private bool runwayCollisionBoolean;

	void Start () {
		throttlePressed = false;

		originalXAngle = airplane.transform.localEulerAngles.x;
		originalYAngle = airplane.transform.localEulerAngles.y;
		originalZAngle = airplane.transform.localEulerAngles.z;

		throttle.onValueChanged.AddListener(delegate {ValueChangeCheck();});
	}

	// Update is called once per frame
	void Update () {

		engineSound.GetComponent<AudioSource> ().pitch = throttle.value;

		// Accelerates by throttle × 0.1 per frame while speed is below both the maximum and the
		// throttle's target. For example, with max 100 and throttle 0.5, speed climbs in steps of
		// 0.05 until it reaches 50.
		if (airplaneSpeed < airplaneMaxSpeed && airplaneSpeed < airplaneMaxSpeed * throttle.value && speedUp) {
			airplaneSpeed += (throttle.value * 0.1f);
		}
		else if (speedDown && airplaneSpeed > airplaneMaxSpeed * throttle.value  && airplaneSpeed > 0f) {
			// Brakes only when the throttle was last moved down and speed is above the new target.
			// While airborne, speed is floored at 35% of max, so braking alone never drops it
			// below that.
			airplaneSpeed -= airplaneBrakeForce;

			if (airplaneSpeed <= airplaneMaxSpeed * 0.35f && !onGround) {
				airplaneSpeed = airplaneMaxSpeed * 0.35f;
			}
		}

		// Gravity turns on below 40% of max while airborne and turns off at 70% or more. The
		// half-max check further down runs later in the same frame and can override both.
		if (!onGround && airplaneSpeed < airplaneMaxSpeed * 0.4f) {
			airplane.GetComponent<Rigidbody> ().useGravity = true;
		}

		if (airplaneSpeed < 0 && onGround) {
			airplaneSpeed = 0f;
		}

		if (airplaneSpeed >= airplaneMaxSpeed * 0.7f) {
			airplane.GetComponent<Rigidbody> ().useGravity = false;
		}

		// Ratio of speed to max, about 0 to 1, which scales pitch and roll input so the controls
		// respond less at low speed.
		float pitchCalculation = (airplaneSpeed / airplaneMaxSpeed);

		airplane.transform.Translate (Vector3.forward * Time.deltaTime * airplaneSpeed);

		if (airplaneSpeed >= airplaneMaxSpeed * 0.7f || !onGround) {

			// With no stick input, the plane eases back to level at 5 degrees per second and keeps
			// only its heading.
			if (xValue == 0f && yValue == 0f) {
				airplane.transform.rotation = Quaternion.RotateTowards (airplane.transform.rotation, Quaternion.Euler (new Vector3 (0f, airplane.transform.localEulerAngles.y, 0f)), Time.deltaTime * 5f);
			}
			else {
				
				// Stick x yaws the plane by -0.8 degrees per unit each frame, without
				// Time.deltaTime, and also rolls it scaled by the speed ratio.
				float yAngleDifference = -xValue * 0.8f;

				airplane.transform.localEulerAngles = new Vector3 (airplane.transform.localEulerAngles.x + (pitchCalculation * yValue), airplane.transform.localEulerAngles.y + yAngleDifference, airplane.transform.localEulerAngles.z + (pitchCalculation * xValue));
			}
				
		}

		// Because this runs last, the half-max threshold decides gravity while airborne. At
		// exactly half of max, neither branch runs and the earlier setting stands.
		if (!onGround && airplaneSpeed < airplaneMaxSpeed / 2)
		{
			airplane.GetComponent<Rigidbody> ().useGravity = true;
		}
		else if (!onGround && airplaneSpeed > airplaneMaxSpeed / 2) 
		{
			airplane.GetComponent<Rigidbody> ().useGravity = false;
		}


		// The cast binds before the multiply, so the truncated speed is shown times 4; for
		// example, 12.9 shows as 48.
		airspeedText.text = "AIRSPEED: " + (int)airplaneSpeed * 4;
		altitudeText.text = "ALTITUDE: " + ((int)(GetAltitude ())).ToString();

	}

	/// <summary>
	/// Compares against the last value seen, so the direction of the most recent slider move
	/// decides whether Update accelerates or brakes.
	/// </summary>
	public void ValueChangeCheck()
	{
		currentSliderValue = throttle.value;

		if (currentSliderValue > previousSliderValue) {
			speedUp = true;
			speedDown = false;
		} 
		else {
			speedUp = false;
			speedDown = true;
		}

		previousSliderValue = currentSliderValue;
	}

	void OnCollisionEnter (Collision col)
	{
		Debug.Log (col.gameObject.name);

		// With the gear up, any collision while airborne counts as a crash.
		if (!onGround && !landingGearBoolean) 
		{
			Debug.Log ("check 1");

			StartCoroutine (GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().LoseGame ());
			GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().Explode ();
		}

		// Once the runway has been touched, this flag stays set for the life of the component.
		// After that, terrain contact with the gear down no longer counts as a crash.
		if (col.gameObject.name == runwayName) 
		{
			Debug.Log ("check 2");
			runwayCollisionBoolean = true;
		}

		if (!runwayCollisionBoolean) 
		{
			Debug.Log ("check 3");

			if (!onGround && landingGearBoolean && col.gameObject.name == "Terrain") {

				StartCoroutine (GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().LoseGame ());
				GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().Explode ();
			}
		}
	}

	void OnCollisionExit(Collision col)
	{
		if (col.gameObject.name == runwayName) 
		{
			// Leaving the runway collider is the only place where onGround becomes false.
			onGround = false;
			Debug.Log ("taken off");
		}
	}

	public void LandingGearButtonPressed()
	{
		if (landingGearBoolean) {
			landingGearBoolean = false;
		} else if (!landingGearBoolean) {
			landingGearBoolean = true;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.name == "CrashTrigger") 
		{
			StartCoroutine (GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().LoseGame ());
			GameObject.Find ("ScriptManager").GetComponent<GameLogic> ().Explode ();
		}
	}

	public float GetAltitude()
	{
		// Altitude in feet: the world y position converted with Conversions.MetersToFeet, minus
		// 656.
		return (gameObject.transform.position.y * Conversions.MetersToFeet) - 656.0f;
	}
}
