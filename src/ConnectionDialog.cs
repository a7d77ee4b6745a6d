using UnityEngine;

/// <summary>
/// Tells the player no room could be reached; its button leads back to the menu.
/// </summary>
public class ConnectionDialog : MonoBehaviour {

	public void Show() {
		Debug.Log("Connection dialog: unable to connect to a room.");
		gameObject.SetActive(true);
	}

	public void back() {
		Application.LoadLevel(SceneManager.mainMenu);
	}
}
