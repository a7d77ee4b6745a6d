/*
 * Starts and stops particle effects, driving either the object's ParticleSystem or an array of
 * ParticleEmitters set in the inspector.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour {

	ParticleSystem _particleSystem;
	public ParticleEmitter[] emitters;
	
	// Use this for initialization
	void Start () {

		// The ParticleSystem is used only when no emitters are assigned; if any are,
		// _particleSystem stays null and the emitter loops run instead.
		if(emitters != null)
		{
			if( emitters.Length == 0 )
			{
				_particleSystem = particleSystem;
			}
		}
		else
		{
			_particleSystem = particleSystem;
		}
	
	}


	public void playParticleEffect()
	{
		if(_particleSystem != null)
		{
			_particleSystem.Play();
		}
		else
		{
			int length = emitters.Length;

			for(int i=0; i<length; ++i)
			{
				// Sets emission on each emitter in turn; a null entry would throw here.
				emitters[i].emit = true;
			}
		}
	}

	public void stopParticleEffect()
	{
		if(_particleSystem != null)
		{
			_particleSystem.Stop();

		}
		else
		{
			int length = emitters.Length;
			
			for(int i=0; i<length; ++i)
			{
				emitters[i].emit = false;
			}
		}
	}
}
