/*
 * Animates a TV by periodically shifting its material's texture offset to pick a screen frame, and
 * plays a looping TV sound from the start. destroyTV stops the sound and the frame changes, then
 * leaves the screen showing the off frame or hides it.
 */
using UnityEngine;


public class TVScreen : MonoBehaviour
{
    private Material _material;
    public float changeScreenRepeatRate;
    private Vector2 newOffset;
    [Range(0,1)] public float changeProbability = 1f;
    public AnimationSoundSerialized tvSound;

    // Use this for initialization
    void Start()
    {
        // Reading renderer.material gives this renderer its own material instance, so offset
        // changes do not affect other TVs sharing the material.
        _material = renderer.material;
        newOffset = new Vector2(0f, 0f);
        // First change after one second, then every changeScreenRepeatRate seconds.
        InvokeRepeating("changeSpriteSource", 1f, changeScreenRepeatRate);

        if (audio != null)
        {
            CharacterSounds.playCustomSoundLoop(tvSound, audio);
        }
        else
        {
            CharacterSounds.playCustomSoundLoop(tvSound, gameObject);
        }
    }

    void changeSpriteSource()
    {
        // Skips this tick with probability 1 - changeProbability; at 1 every tick changes.
        if (Random.value > changeProbability)
            return;

        float seed = Random.value;

        if (seed <= 0.05f)
        {
            //5% no electronic signal
            newOffset.Set(0, 0);
        }
        else if (seed <= 0.15f)
        {
            //10% off tv
            newOffset.Set(0.5f, 0f);
        }
        else
        {
            // The int Random.Range excludes its maximum, so x is 0 or 0.5 and y is 0.25, 0.5 or
            // 0.75; e.g. picks 1 and 2 give offset (0.5, 0.5).
            newOffset.Set(Random.Range(0, 2) / 2f, Random.Range(1, 4) / 4f);
        }

        _material.mainTextureOffset = newOffset;
    }

	public void destroyTV()
	{
        // Stops sounds played through this GameObject, then cancels the timer so no later tick
        // overwrites the final frame.
        SoundManager.StopSFXObject(gameObject);
        CancelInvoke("changeSpriteSource");

        if (Random.value < 0.8f)
        {
            //80% odds to be off
            newOffset.Set(0.5f, 0f);
            _material.mainTextureOffset = newOffset;
        }
        else
        {
            //20% of chance to turn it off because it's broken and occlude the renderer
            renderer.enabled = false;
        }
    }
}
