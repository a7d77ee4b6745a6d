/*
 * Starts and stops the GameObject's audio source; setting testPlayMusic makes the next Update
 * restart playback once.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
	public void playMusic ()
	{
		audio.Play();
	}
	
	public void stopMusic()
	{
		audio.Stop();
	}

	public bool testPlayMusic;
	void Update()
	{
		if(testPlayMusic)
		{
			audio.enabled = true;
			audio.Stop();
			audio.Play();
			testPlayMusic = false;
		}
	}
}
