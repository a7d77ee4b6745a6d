using UnityEngine;

/// <summary>
/// The lobby panel: quick play, or a custom game created or joined by name; RoomConnectionHandler takes the choice into the level.
/// </summary>
public class MultiplayerPanelController : MonoBehaviour {

	public GameObject customGamePanel;
	public UIInput roomName;
	public Checkbox timeChallenge;
	public Checkbox privateMode;

	public bool isCustomGameActive;

	public void QuickPlay() {
		loadLevel(true, false, false, string.Empty);
	}

	public void ShowCustomGame() {
		isCustomGameActive = true;
		customGamePanel.SetActive(true);
	}

	public void CreateGame() {
		loadLevel(timeChallenge.Value, privateMode.Value, true, roomName.value);
	}

	public void JoinGame() {
		loadLevel(timeChallenge.Value, privateMode.Value, false, roomName.value);
	}

	/// <summary>
	/// Closes the custom game panel first, then leaves to the menu.
	/// </summary>
	public void Back() {
		if (isCustomGameActive) {
			isCustomGameActive = false;
			customGamePanel.SetActive(false);
		} else {
			Application.LoadLevel("Menu");
		}
	}

	void loadLevel(bool isTimeChallenge, bool isPrivate, bool create, string name) {
		RoomConnectionHandler.TimeChallenge = isTimeChallenge;
		RoomConnectionHandler.Private = isPrivate;
		RoomConnectionHandler.Create = create;
		RoomConnectionHandler.RoomName = name;
		Application.LoadLevel("Level_1_New");
	}
}
