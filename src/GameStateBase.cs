/*
 * Holds four shared game-state flags; StartState logs a warning that it is the base version, then
 * sets the paused, gameplay, scene-initialized and cinematic flags to false.
 */
using UnityEngine;



public class GameStateBase : MonoBehaviour
{
    public bool pausedGame;
    public bool activeMainGameplay;
    public bool initializedScene;
    public bool cinematicAcive;

    public void StartState()
    {
        Debug.LogWarning("GameStateBase: using base class StartState - yu should write it in GameState to customize game start behaviour");

        activeMainGameplay = false;
        initializedScene = false;
        cinematicAcive = false;
        pausedGame = false;

    }

}
