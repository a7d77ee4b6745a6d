/*
 * Plays one footstep sound, choosing a sound group by the configured ground type and sending it
 * either through an AudioSource or as a capped positional effect.
 */
using UnityEngine;


public class Footsteps : MonoBehaviour {

	public enum GroundType
	{
		Floor,
		Grass,
		Ground
	}

	public GroundType groundType;

	Transform _transform;

	public bool useAudioSource;
	public AudioSource audioSource_;

	public float volume = 1f;

	// Use this for initialization
	void Start () {
	
		_transform = transform; 

		if(audioSource_==null)
		{
			// Falls back to the AudioSource on this object; it may still be null.
			audioSource_ = audio;
		}

	}
	
	public void playFootstepSound()
	{
		// Floor is the default group, so any ground type not matched below plays floor steps.
		string group = GAMESounds.footstepsFloorGroup;
		
		if(groundType==GroundType.Grass)
		{
			group = GAMESounds.footstepsGrassGroup;
		}
		else if(groundType==GroundType.Ground)
		{
			group = GAMESounds.footstepsGroundGroup;
		}
		
		// The AudioSource path needs both an assigned source and useAudioSource; otherwise the
		// capped positional call is used even when a source exists.
		if(audioSource_!=null&&useAudioSource)
		{
			SoundManager.PlaySFX(audioSource_, SoundManager.LoadFromGroup(group), false, 0, volume);
		}
		else
		{
			SoundManager.PlayCappedSFX(SoundManager.LoadFromGroup(group), GAMESounds.CAPPED_ID, SoundManager.GetVolumeSFX() * volume, SoundManager.GetPitchSFX(), _transform.position);
		}
    }
}
