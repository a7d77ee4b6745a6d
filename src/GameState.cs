using UnityEngine;

/// <summary>
/// The game's state flags, found or created on first use like MoveState.
/// </summary>
public class GameState : GameStateBase {

	private static GameState instance;

	public static GameState Instance {
		get {
			if(instance == null) {
				GameObject go = GameObject.Find("GameState");
				if(go == null)
					go = new GameObject("GameState");
				instance = go.GetComponent<GameState>();
				if(instance == null)
					instance = go.AddComponent<GameState>();
			}
			return instance;
		}
	}

	public bool parentSwitched;
	public bool timeChallenge;

	// The mode Levels.loadLevel saved for the level being played.
	void Awake() {
		timeChallenge = PrefsKeys.getTimeChallengeActive();
	}

	void Start() {
		initializedScene = true;
	}
}
