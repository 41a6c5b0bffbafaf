using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the message popup, whose texts the caller sets, or the application quit popup.
/// </summary>
public class PopUpManager : MonoBehaviour {

	public GameObject popUp;
	public Text popUpHeadingText;
	public Text popUpMessageText;

	public GameObject applicationQuitPopUp;

	public void DisplayPopUp()
	{
		popUp.gameObject.SetActive (true);
	}

	public void displayApplicationQuitPopup()
	{
		applicationQuitPopUp.gameObject.SetActive (true);
	}
}
