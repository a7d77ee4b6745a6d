/*
 * Exposes clap, hit and bark sound triggers for an NPC, each playing through CharacterSounds on an
 * AudioSource when one is present or at the object's position otherwise. Start must run first,
 * since it caches the transform and resolves the source.
 */
using UnityEngine;

public class NPCAnimationSound : MonoBehaviour {

	public AnimationSoundSerialized clapSound;
	public AnimationSoundSerialized hitSound;
	public AnimationSoundSerialized barkSound;
	
	Transform transform_;
    public AudioSource audioSource_;
	
	void Start()
    {
		transform_ = transform;

        if (audioSource_ == null)
        {
			// Fallback to the object's own AudioSource; when none exists, the play methods use the
			// positional helper instead.
			audioSource_ = audio;
        }
	}

    public void playClapSound()
    {
		if(clapSound == null)
		{
			return;
		}

        if (audioSource_ != null)
        {
            CharacterSounds.playCustomSound(clapSound, audioSource_);
        }
        else
        {
            // Positional playback uses the capped path scaled by the SFX volume, unlike the
            // AudioSource path.
            CharacterSounds.playCustomSound(clapSound, transform_.position);
        }
		
	}

	public void playHitSound()
    {
		if(hitSound == null)
		{
			return;
		}
		
        if (audioSource_ != null)
        {
            CharacterSounds.playCustomSound(hitSound, audioSource_);
        }
		else
		{
			CharacterSounds.playCustomSound(hitSound, transform_.position);
		}		
	}

	public void playBarkSound()
    {
		if(barkSound == null )
		{
			return;
		}

		// Only barks check enabled, so a disabled component still plays claps and hits.
		if(!this.enabled)
		{
			return;
		}
		
        if (audioSource_ != null)
        {
            CharacterSounds.playCustomSound(barkSound, audioSource_);
        }
		else
		{
			CharacterSounds.playCustomSound(barkSound, transform_.position);
		}		
	}

}
