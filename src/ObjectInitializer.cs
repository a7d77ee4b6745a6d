/*
 * Spawns the character selected in prefs, gives its CollisionHandler the gameflow's move
 * controller, and registers it with GameflowController as the player.
 */
using UnityEngine;

public class ObjectInitializer : MonoBehaviour {

    public MainCharacterInitializer characterInit;
    private GameflowController gameFlow;

    public void initializeScene(GameflowController gf) {
        gameFlow = gf;
        GameObject character = characterInit.InitializeCharacter(MainCharacters.Instance.characters[PrefsKeys.getSelectedStuff(PrefsKeys.StuffType.Character)]);
        character.GetComponent<CollisionHandler>().moveController = gameFlow.moveController;
        gameFlow.setPlayerObject(character);
    }
}
