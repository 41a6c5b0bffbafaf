using UnityEngine;

/// <summary>
/// Turns its object (the guide arrow) to face Target each frame, when it has one.
/// </summary>
public class LookAtTargetController : MonoBehaviour {

	[HideInInspector]
	public Transform Target;

	void Update () {
		if (Target) {
			transform.LookAt (Target);
		}
	}
}
