/*
 * Holds inspector-set sound settings, a component that shows or hides and re-materials a list of
 * renderers, and a component that passes three sound settings plus its position to
 * CharacterSounds.playCustomSound.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AnimationSoundSerialized {
	public bool useGroup;
	public string group;
	public List<AudioClip> clips;
	public bool randomVolume;
	public bool randomPitch;
	/// <summary>
	/// Each min/max pair starts at 1.0, so the range is a single value until it is edited.
	/// </summary>
	public float maxVolume = 1.0f;
	public float minVolume = 1.0f;
	public float maxPitch = 1.0f;
	public float minPitch = 1.0f;
}

public class ChangeRendererProperties : MonoBehaviour {
	public List<Renderer> renderersToChange;
	public Material newMaterial;
	public bool enabled = true;
	public bool changeMaterial = true;

	void Start () {
		// An empty list falls back to this object's own renderer; with no renderer, the list stays
		// as it was set.
		if (renderer != null) {
			if (renderersToChange == null) renderersToChange = new List<Renderer>();
			if (renderersToChange.Count == 0) renderersToChange.Add(renderer);
		}
	}

	public void changeRenderers() {
		if (renderersToChange != null && renderersToChange.Count > 0) {
			for (int i = 0; i < renderersToChange.Count; i++) {
				changeRenderer(renderersToChange[i]);
			}
		}
	}
	private void changeRenderer(Renderer rend) {
		// Copies this class's own enabled field onto each renderer; the material is swapped only
		// when changeMaterial is set.
		if (enabled) {
			rend.enabled = true;
		}
		else {
			rend.enabled = false;
		}
		if (changeMaterial) {
			rend.material = newMaterial;
		}
	}

}

public class CharacterAnimationSounds : MonoBehaviour {

	public AnimationSoundSerialized scratchSound;
	public AnimationSoundSerialized scratchShortSound;
	public AnimationSoundSerialized crySound;

	private Transform transform_;

	void Start () {
		// The position is read from this cached transform, so the play methods must not run before
		// Start.
		transform_ = transform;
	}

	public void playCrySound () {
		CharacterSounds.playCustomSound(crySound, transform_.position);
	}

	public void playScratchShortSound () {
		CharacterSounds.playCustomSound(scratchShortSound, transform_.position);
	}

	public void playScratchSound () {
		CharacterSounds.playCustomSound(scratchSound, transform_.position);
	}

}
