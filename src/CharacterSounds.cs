/*
 * Plays randomized one-shot and looping sounds described by an AnimationSoundSerialized, either on
 * a timer for this character or through static helpers that other components call. Start schedules
 * the first timed sound and playSoundInvoke then reschedules itself, so the cycle runs for the
 * component's lifetime. Each static helper rolls a volume and pitch, then plays a clip loaded from
 * a named group or picked from the clip list. Helpers that target a position or GameObject scale
 * by the SoundManager SFX volume and pitch; those taking an AudioSource, and both loop helpers,
 * pass the rolled values unscaled.
 */
using UnityEngine;

public class CharacterSounds : MonoBehaviour {

	public AnimationSoundSerialized regularSounds;

	/// <summary>
	/// Only read in Start; if false, no first Invoke is made and the timed cycle never begins.
	/// </summary>
	public bool playRegularSound;
	public bool randomSoundFrequency = true;
	/// <summary>
	/// The delay between timed sounds lies between these two bounds when randomized, and equals
	/// maxPeriodBetweenSounds otherwise.
	/// </summary>
	public float minPeriodBetweenSounds = 10f;
	public float maxPeriodBetweenSounds = 20f;

	/// <summary>
	/// When false, timed sounds play regardless of scene initialization or cinematics.
	/// </summary>
	public bool requireActiveGameplay = true;

	/// <summary>
	/// Cached in Start; playSoundInvoke reads it for the sound position, so it must run after
	/// Start.
	/// </summary>
	Transform transform_;

	// Use this for initialization
	void Start () {
		transform_ = transform;
		
		if(playRegularSound)
		{
			float soundFrequency = maxPeriodBetweenSounds;
			
			if(randomSoundFrequency)
			{
				// Subtracts a random share of the range from the maximum, e.g. max 20, min 10,
				// Random.value 0.3 gives 20 - 3 = 17 seconds.
				soundFrequency -= (Random.value * (maxPeriodBetweenSounds - minPeriodBetweenSounds));
			}
			
			// Invoke looks the method up by its string name, so renaming playSoundInvoke silently
			// stops the cycle.
			Invoke("playSoundInvoke", soundFrequency);
		}
	}

	public void playSoundInvoke()
	{
		// Plays only in an initialized scene outside a cinematic, unless the gameplay requirement
		// is switched off.
		if( ( GameState.Instance.initializedScene && !GameState.Instance.cinematicAcive ) || !requireActiveGameplay)
		{
			playCustomSound(regularSounds, transform_.position);
		}
		
		float soundFrequency = maxPeriodBetweenSounds;
		
		if(randomSoundFrequency)
		{
			soundFrequency -= (Random.value * (maxPeriodBetweenSounds - minPeriodBetweenSounds));
		}
		
		
		// Rescheduling happens even when playback was skipped, so the timer keeps running through
		// cinematics and scene loading.
		Invoke("playSoundInvoke", soundFrequency);
	}

	public static void playCustomSound(AnimationSoundSerialized sound, Vector3 soundPosition)
	{
		float volume = sound.maxVolume;
		float pitch = sound.maxPitch;

		//randomizations
		if (sound.randomVolume)
		{
			// Linear interpolation from min to max, e.g. min 0.5, max 1, Random.value 0.4 gives
			// volume 0.7.
			volume = sound.minVolume + Random.value * (sound.maxVolume - sound.minVolume);
		}
		if (sound.randomPitch)
		{
			pitch = sound.minPitch + Random.value * (sound.maxPitch - sound.minPitch);
		}

		//play 
		if (sound.useGroup)
		{
			// With useGroup set, a null or empty group plays nothing; it does not fall back to the
			// clip list.
			if (sound.group != null && sound.group != string.Empty)
			{
				SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup(sound.group), GAMESounds.CAPPED_ID, (SoundManager.GetVolumeSFX() * volume), SoundManager.GetPitchSFX() * pitch, soundPosition);
			}
        }
        else if (sound.clips != null && sound.clips.Count > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so the index always falls
            // inside the list.
            AudioClip _sound = sound.clips[Random.Range(0, sound.clips.Count)];
            SoundManager.PlayCappedSFX(_sound, GAMESounds.CAPPED_ID, SoundManager.GetVolumeSFX() * volume, SoundManager.GetPitchSFX() * pitch, soundPosition);
        }
	}

    public static void playCustomSound(AnimationSoundSerialized sound, GameObject go)
    {
        float volume = sound.maxVolume;
        float pitch = sound.maxPitch;

        //randomizations
        if (sound.randomVolume)
        {
            volume = sound.minVolume + Random.value * (sound.maxVolume - sound.minVolume);
        }
        if (sound.randomPitch)
        {
            pitch = sound.minPitch + Random.value * (sound.maxPitch - sound.minPitch);
        }

        //play 
        if (sound.useGroup)
        {
            if (sound.group != null && sound.group != string.Empty)
            {
                SoundManager.PlaySFX(go, SoundManager.LoadFromGroup(sound.group), false, 0f, SoundManager.GetVolumeSFX() * volume, SoundManager.GetPitchSFX() * pitch);
            }
        }
        else if (sound.clips != null && sound.clips.Count > 0)
        {
            AudioClip _sound = sound.clips[Random.Range(0, sound.clips.Count)];
            SoundManager.PlaySFX(go, _sound, false, 0f, SoundManager.GetVolumeSFX() * volume, SoundManager.GetPitchSFX() * pitch);
        }
    }

	public static void playCustomSound(AnimationSoundSerialized sound, AudioSource audioSource_)
	{
		float volume = sound.maxVolume;
		float pitch = sound.maxPitch;
		
		//randomizations
		if (sound.randomVolume)
		{
			volume = sound.minVolume + Random.value * (sound.maxVolume - sound.minVolume);
		}
		if (sound.randomPitch)
		{
			pitch = sound.minPitch + Random.value * (sound.maxPitch - sound.minPitch);
		}
		
		//play 
		if (sound.useGroup)
		{
			if (sound.group != null && sound.group != string.Empty)
			{
				// Volume and pitch go through unscaled here, unlike the position and GameObject
				// overloads.
				SoundManager.PlaySFX(audioSource_, SoundManager.LoadFromGroup(sound.group), false, 0f, volume, pitch);
			}
        }
        else if (sound.clips != null && sound.clips.Count > 0)
        {
            AudioClip _sound = sound.clips[Random.Range(0, sound.clips.Count)];
            SoundManager.PlaySFX(audioSource_, _sound, false, 0f, volume, pitch);
        }
	}

	public static void playCustomSoundLoop(AnimationSoundSerialized sound, AudioSource audioSource_)
	{
		float volume = sound.maxVolume;
		float pitch = sound.maxPitch;
		
		//randomizations
		if (sound.randomVolume)
		{
			volume = sound.minVolume + Random.value * (sound.maxVolume - sound.minVolume);
		}
		if (sound.randomPitch)
		{
			pitch = sound.minPitch + Random.value * (sound.maxPitch - sound.minPitch);
		}
		
		//play 
		if (sound.useGroup)
		{
			if (sound.group != null && sound.group != string.Empty)
			{
				// The true argument requests looping; the rolled volume and pitch are fixed for
				// the whole loop.
				SoundManager.PlaySFXLoop(audioSource_, SoundManager.LoadFromGroup(sound.group), true, volume, pitch);
			}
        }
        else if (sound.clips != null && sound.clips.Count > 0)
        {
            AudioClip _sound = sound.clips[Random.Range(0, sound.clips.Count)];
            SoundManager.PlaySFXLoop(audioSource_, _sound, true, volume, pitch);
        }
	}

	public static void playCustomSoundLoop(AnimationSoundSerialized sound, GameObject go)
	{
		float volume = sound.maxVolume;
		float pitch = sound.maxPitch;
		
		//randomizations
		if (sound.randomVolume)
		{
			volume = sound.minVolume + Random.value * (sound.maxVolume - sound.minVolume);
		}
		if (sound.randomPitch)
		{
			pitch = sound.minPitch + Random.value * (sound.maxPitch - sound.minPitch);
		}
		
		//play 
		if (sound.useGroup)
		{
			if (sound.group != null && sound.group != string.Empty)
			{
				SoundManager.PlaySFXLoop(go, SoundManager.LoadFromGroup(sound.group), true, volume, pitch);
			}
        }
        else if (sound.clips != null && sound.clips.Count > 0)
        {
            AudioClip _sound = sound.clips[Random.Range(0, sound.clips.Count)];
            SoundManager.PlaySFXLoop(go, _sound, true, volume, pitch);
        }
	}
}
