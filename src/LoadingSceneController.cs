using UnityEngine;

/// <summary>
/// Sits in the loading scene: loads the selected level once the quality's load time has passed.
/// </summary>
public class LoadingSceneController : MonoBehaviour {

	void Start () {
		Invoke("loadSelectedLevel", QualityController.Instance.getTimeToLaunchGame());
	}

	void loadSelectedLevel () {
		Levels.Instance.actualLoadSelectedLevel();
	}
}
