/*
 * Plays a configured sound once or in a loop, on start (optionally delayed) or on request, and can
 * stop it later.
 */
using UnityEngine;

public class PlaySimpleSound : MonoBehaviour {

	public AudioSource audioSource_;
	public bool playLoop;
	public AnimationSoundSerialized sound;

	public float playDelay;
	public bool playOnStart = true;

	// Use this for initialization
	void Start () {
		if(audioSource_==null)
		{
			audioSource_ = audio;
		}


		if(playOnStart)
		{
			if( playDelay > 0f)
			{
				// Delayed play goes through Invoke by method name, and stopSound cancels it.
				Invoke("playSound", playDelay);
			}
			else
			{
				playSound();
			}
		}
	}

	public void playSound()
	{
		if(sound!=null)
		{
			if(audioSource_ != null)
			{
				if(playLoop)
				{
					CharacterSounds.playCustomSoundLoop(sound, audioSource_);
				}
				else
				{
					CharacterSounds.playCustomSound(sound, audioSource_);
				}
			}
			else
			{
				if(playLoop)
				{
					// Without an AudioSource the sound plays through the GameObject overloads.
					CharacterSounds.playCustomSoundLoop(sound, gameObject);
				}
				else
				{
					CharacterSounds.playCustomSound(sound, gameObject);
				}
			}
		}
	}

	public void stopSound()
	{
		// Cancels any pending delayed playSound so a stop before the delay ends stays stopped.
		CancelInvoke();

		if(audioSource_!=null)
		{
			audioSource_.Stop();
		}
		else
		{
			// With no AudioSource, stopping destroys this whole GameObject rather than just the
			// sound.
			Destroy(gameObject);
		}
	}
}
