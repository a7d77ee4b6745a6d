/*
 * Destroys its own game object at start when the saved selected character index is in the
 * configured list; a null or empty list keeps it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockLadderForCharacters : MonoBehaviour {
	public List<int> charactersToDisableLadder;
	void Start () {

		if (charactersToDisableLadder != null && charactersToDisableLadder.Count >0) {
			int characterIndexSet = PrefsKeys.getSelectedStuff(PrefsKeys.StuffType.Character,-1);

			if (charactersToDisableLadder.Contains(characterIndexSet)){
				destroyObject();
			}

		}

	}

	void destroyObject(){
		Object.Destroy (this.gameObject);
	}
}
