/*
 * LevelExtras adds the level's sound and scenery objects. These are a looping music source, an
 * intro cat that holds the game camera and joystick, a TV that breaks when hit, a delayed clock
 * chime, and a floor footstep source. Footstep groups are filled only when the floor group yields
 * nothing. StatsStatus builds the status line from stored play statistics and the live state of
 * the TV, the intro camera, the music and any playing capped effects. Scenes.Register adds it to
 * the status parts.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
    // Level_1_New's sound and scene extras: the intro cat (intro camera, own meow, regular meows, blob shadow), the
    // music, a TV, an ambient sound (Clock) and a footstep source. Try them with `click TV destroyTV`, `click Music stopMusic`,
    // `click Footsteps playFootstepSound`; `status` shows the play statistics and these objects' state.
    public static partial class Scenes
    {
        static partial void LevelExtras()
        {
            // Fills each of the three footstep groups with a 0.3 s clip named after that group.
            if (SoundManager.LoadFromGroup(GAMESounds.footstepsFloorGroup) == null)
                foreach (var group in new[] { GAMESounds.footstepsFloorGroup, GAMESounds.footstepsGroundGroup, GAMESounds.footstepsGrassGroup })
                    SoundManager.AddToGroup(group, AudioClip.Create(group, 0.3f));

            var music = new GameObject("Music");
            var musicSource = music.AddComponent<AudioSource>();
            // A 60-second clip set to loop.
            musicSource.clip = AudioClip.Create("music", 60f);
            musicSource.loop = true;
            music.AddComponent<MusicPlayer>();

            var intro = new GameObject("IntroCat");
            intro.transform.localScale = Vector3.one * 1.5f;
            intro.AddComponent<AudioSource>().clip = AudioClip.Create("intro_meow", 1f);
            var introCat = intro.AddComponent<IntroCat>();
            introCat.introCamera = new GameObject("IntroCamera");
            introCat.introCamera.AddComponent<Camera>();
            introCat.musicSource = musicSource;
            // GameObject.Find only sees active objects, so both lookups happen before these
            // objects are deactivated. They fail if an earlier part left them inactive.
            introCat.camera = GameObject.Find("3rdPersonCamera").transform.root.gameObject;
            introCat.controls = GameObject.Find("Joystick");
            // The game camera rig's root and the joystick start inactive; IntroCat holds the
            // references.
            introCat.camera.SetActive(false);
            introCat.controls.SetActive(false);
            var meows = intro.AddComponent<CharacterSounds>();
            meows.playRegularSound = true;
            // Meow or purr, volume random from 0.6 upward, pitch random between 0.9 and 1.1.
            meows.regularSounds = new AnimationSoundSerialized { clips = new List<AudioClip> { AudioClip.Create("meow", 0.8f), AudioClip.Create("purr", 1.5f) },
                randomVolume = true, minVolume = 0.6f, randomPitch = true, minPitch = 0.9f, maxPitch = 1.1f };
            var shadow = new GameObject("BlobShadow");
            shadow.transform.parent = intro.transform;
            shadow.AddComponent<Projector>();
            shadow.AddComponent<BlobShadowQuality>();

            // A TV the cat can break with an attack ("h" facing it, or `click TV destroyTV`): the screen goes off or dark and
            // its crack shows.
            var tv = new GameObject("TV");
            tv.transform.position = new Vector3(6f, 0.4f, 1f);
            tv.AddComponent<Renderer>().material = new Material("tv_screen");
            tv.AddComponent<AudioSource>();
            tv.AddComponent<BoxCollider>().size = new Vector3(1f, 0.8f, 0.4f);
            // Kinematic, so collisions register without the TV being pushed.
            tv.AddComponent<Rigidbody>().isKinematic = true;
            var crack = new GameObject("TVCrack");
            crack.transform.parent = tv.transform;
            var broken = tv.AddComponent<ChangeRendererProperties>();
            broken.renderersToChange = new List<Renderer> { crack.AddComponent<Renderer>() };
            // The crack renderer starts hidden; newMaterial is the cracked look.
            broken.renderersToChange[0].enabled = false;
            broken.newMaterial = new Material("tv_cracked");
            var hit = tv.AddComponent<CustomCollision>();
            hit.eventReceiver = tv;
            hit.methodName = "destroyTV";
            // A hit sends destroyTV to the TV and also changeRenderers to the same object.
            hit.otherObjectsToCall = new List<EventReceiverData> { new EventReceiverData { receiver = tv, method = "changeRenderers" } };
            var screen = tv.AddComponent<TVScreen>();
            // Every 0.5 s the screen changes with probability 0.7.
            screen.changeScreenRepeatRate = 0.5f;
            screen.changeProbability = 0.7f;
            screen.tvSound = new AnimationSoundSerialized { clips = new List<AudioClip> { AudioClip.Create("tv_noise", 3f) }, maxVolume = 0.5f, minVolume = 0.5f };

            var clock = new GameObject("Clock").AddComponent<PlaySimpleSound>();
            // The chime waits 1 s before playing, at a fixed volume of 0.8.
            clock.playDelay = 1f;
            clock.sound = new AnimationSoundSerialized { clips = new List<AudioClip> { AudioClip.Create("clock_chime", 2f) }, maxVolume = 0.8f, minVolume = 0.8f };
            clock.gameObject.AddComponent<AudioSource>();

            var footsteps = new GameObject("Footsteps").AddComponent<Footsteps>();
            footsteps.groundType = Footsteps.GroundType.Floor;
        }

        static string StatsStatus()
        {
            // Time played is shown with one decimal, so 12.34 becomes "12.3". The milestone shown
            // is the stored value plus one.
            var s = "played=" + PrefsKeysMain.getTotalTimePlayed(0f).ToString("0.0", CultureInfo.InvariantCulture) + "s activations="
                + PrefsKeysMain.getTotalAppActiveCnt() + " milestones=" + (PrefsKeysMain.getTimeMilestone() + 1);
            var tv = GameObject.Find("TV");
            if (tv != null)
                s += " tv=" + (tv.renderer.enabled ? tv.renderer.material.mainTextureOffset.x.ToString("0.00", CultureInfo.InvariantCulture) + ","
                    + tv.renderer.material.mainTextureOffset.y.ToString("0.00", CultureInfo.InvariantCulture) : "hidden")
                    + (tv.audio.isPlaying ? "+sound" : "");
            var introCamera = GameObject.Find("IntroCamera");
            var music = Object.FindObjectOfType<MusicPlayer>();
            // Reads "intro" while an active IntroCamera exists and "game" otherwise; this entry is
            // added only when a MusicPlayer is present.
            if (music != null) s += " camera=" + (introCamera != null ? "intro" : "game") + " music=" + (music.audio.isPlaying ? "on" : "off");
            foreach (var source in Object.FindObjectsOfType<AudioSource>())
                if (source.isPlaying && source.gameObject.name.StartsWith("CappedSFX")) s += " sfx=" + source.clip.name;
            return s;
        }
    }
}
