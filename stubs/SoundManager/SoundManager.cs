// Stand-in for SoundManager's static SFX API: clip groups registered by the host, playback through AudioSource state (no sound).
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    class Pending { public AudioSource source; public AudioClip clip; public bool loop; public float volume, pitch, at; }

    static readonly Dictionary<string, List<AudioClip>> groups = new Dictionary<string, List<AudioClip>>();
    static readonly Dictionary<string, AudioSource> capped = new Dictionary<string, AudioSource>();
    static readonly List<Pending> pending = new List<Pending>();
    static SoundManager instance;
    static float volumeSFX = 1f, pitchSFX = 1f;

    public static void AddToGroup(string group, AudioClip clip)
    {
        if (!groups.TryGetValue(group, out var list)) groups[group] = list = new List<AudioClip>();
        list.Add(clip);
    }

    public static AudioClip LoadFromGroup(string group) =>
        group != null && groups.TryGetValue(group, out var list) && list.Count > 0 ? list[Random.Range(0, list.Count)] : null;

    public static float GetVolumeSFX() => volumeSFX;
    public static float GetPitchSFX() => pitchSFX;

    public static AudioSource PlaySFX(GameObject gO, AudioClip clip, bool looping = false, float delay = 0f, float volume = 1f, float pitch = 1f) =>
        Play(SourceOn(gO), clip, looping, delay, volume, pitch);

    public static AudioSource PlaySFX(AudioSource aS, AudioClip clip, bool looping = false, float delay = 0f, float volume = 1f, float pitch = 1f) =>
        Play(aS, clip, looping, delay, volume, pitch);

    public static AudioSource PlaySFXLoop(GameObject gO, AudioClip clip, bool tillDestroy = true, float volume = 1f, float pitch = 1f) =>
        Play(SourceOn(gO), clip, true, 0f, volume, pitch);

    public static AudioSource PlaySFXLoop(AudioSource aS, AudioClip clip, bool tillDestroy = true, float volume = 1f, float pitch = 1f) =>
        Play(aS, clip, true, 0f, volume, pitch);

    // One source per cap id on the manager's object; a new sound is dropped while that source still plays.
    public static AudioSource PlayCappedSFX(AudioClip clip, string cappedID, float volume = 1f, float pitch = 1f, Vector3 location = default(Vector3))
    {
        if (clip == null) return null;
        capped.TryGetValue(cappedID, out var source);
        if (source != null && source.isPlaying) return null;
        if (source == null)
        {
            var go = new GameObject("CappedSFX " + cappedID);
            go.transform.parent = Manager().transform;
            capped[cappedID] = source = go.AddComponent<AudioSource>();
        }
        source.transform.position = location;
        return Play(source, clip, false, 0f, volume, pitch);
    }

    public static void StopSFXObject(GameObject gO)
    {
        if (gO == null) return;
        pending.RemoveAll(p => p.source == null || p.source.gameObject == gO);
        foreach (var source in gO.GetComponents<AudioSource>()) source.Stop();
    }

    static AudioSource SourceOn(GameObject gO)
    {
        if (gO == null) return null;
        var source = gO.GetComponent<AudioSource>();
        return source != null ? source : gO.AddComponent<AudioSource>();
    }

    static AudioSource Play(AudioSource source, AudioClip clip, bool loop, float delay, float volume, float pitch)
    {
        if (source == null || clip == null) return null;
        var p = new Pending { source = source, clip = clip, loop = loop, volume = volume, pitch = pitch, at = Time.time + delay };
        if (delay > 0f) { Manager(); pending.Add(p); } else Begin(p);
        return source;
    }

    static void Begin(Pending p)
    {
        p.source.clip = p.clip;
        p.source.volume = p.volume;
        p.source.pitch = p.pitch;
        p.source.loop = p.loop;
        p.source.Play();
    }

    static SoundManager Manager()
    {
        if (instance == null)
        {
            var go = new GameObject("SoundManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<SoundManager>();
        }
        return instance;
    }

    void Update()
    {
        foreach (var p in pending.ToArray())
        {
            if (Time.time < p.at) continue;
            pending.Remove(p);
            if (p.source != null) Begin(p);
        }
    }

    internal static void HostReset()
    {
        groups.Clear(); capped.Clear(); pending.Clear();
        instance = null; volumeSFX = 1f; pitchSFX = 1f;
    }
}
