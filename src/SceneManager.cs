using UnityEngine;

/// <summary>
/// Names of the scenes the game loads by name.
/// </summary>
public static class SceneManager {

	public static string backendConnector = "BackendConnector";
	public static string mainMenu = "Menu";
	public static string loading = "Loading";
}
