/*
 * Drives scripted play sessions through Run (wait, click, pause, resume, key, frames, quit) and
 * then checks stored prefs, log lines and scene objects. The tests cover played-time and
 * app-active accounting, time-milestone reporting, TV flicker and breakage, intro timing and sound
 * gating. Tests that change static or singleton state set it directly before running.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StatsTests : Harness
    {
        /// <summary>
        /// Stored total played time, read fresh on each access.
        /// </summary>
        static float Played => PrefsKeysMain.getTotalTimePlayed();

        [Fact]
        public void TenMinutesInTheLevelAddToThePlayedTimeAndReportTheFiveAndTenMinuteMilestonesOnce()
        {
            Start();
            PrefsKeysAnalytics.SetTimeMilestoneReportingEnabled(true);
            Run("wait 1", "click SinglePlayerButton OnClick", "wait 605", "quit");

            // The first second before the click is not counted, so about 605 s accumulates; the
            // ±0.1 window allows for frame granularity.
            Assert.InRange(Played, 604.9f, 605.1f);
            // The stored value is the index of the last reported milestone, so 1 means the five-
            // and ten-minute entries were sent.
            Assert.Equal(1, PrefsKeysMain.getTimeMilestone());
            // Each milestone reached produces four log lines carrying its label.
            Assert.Equal(4, Host.Log.Count(l => l.Contains("TimeMilestone/0005 min/")));
            Assert.Equal(4, Host.Log.Count(l => l.Contains("TimeMilestone/0010 min/")));
            // Fifteen minutes is never reached in 605 s.
            Assert.False(Logged("0015 min"));
        }

        [Fact]
        public void EachMilestoneIsReportedOnceAndAtMostAHundredPerCheck()
        {
            Setup();
            int[] milestones = TimeMilestones.timeMilestones;
            // The static table is swapped out and restored in finally so other tests see the
            // original entries.
            try
            {
                TimeMilestones.timeMilestones = Enumerable.Range(1, 150).ToArray();
                // 1000 exceeds every entry from 1 to 150, so all of them are due.
                PrefsKeysMain.setTotalTimePlayed(1000f);
                GeneralStatsCounter.Instance.checkAndSendTimeMilestone();
                // One check reports at most 100 entries, indices 0 to 99, so the stored index
                // stops at 99.
                Assert.Equal(99, PrefsKeysMain.getTimeMilestone());
                GeneralStatsCounter.Instance.checkAndSendTimeMilestone();
                GeneralStatsCounter.Instance.checkAndSendTimeMilestone();
                // The second check reports the remaining 50 (indices 100 to 149); the third finds
                // none left and leaves 149.
                Assert.Equal(149, PrefsKeysMain.getTimeMilestone());
            }
            finally { TimeMilestones.timeMilestones = milestones; }
        }

        [Fact]
        public void PauseResumeCountsAnActivationAndGameplayTimeRunsOnlyInALevelScene()
        {
            Start();
            // Empty scenes let the test switch between a level scene and a non-level scene.
            Host.RegisterScene("Level_Test", () => { });
            Host.RegisterScene("Shop", () => { });
            Application.LoadLevel("Level_Test");
            Run("frames 1");
            GeneralStatsCounter.Instance.StartStatsCounter();
            GeneralStatsCounter.Instance.gameplayStarted();
            // Audio is muted first so the checks below show that resuming restores it.
            AudioListener.pause = true;
            AudioListener.volume = 0f;

            Run("wait 10", "pause", "wait 20", "resume", "wait 10", "pause");
            // Played time is 10 + 10 s; the 20 s spent paused is excluded.
            Assert.InRange(Played, 19.9f, 20.1f);
            Assert.InRange(PrefsKeysMain.getTotalTimeAppActive(), 19.9f, 20.1f);
            // The single resume counts as one activation.
            Assert.Equal(1, PrefsKeysMain.getTotalAppActiveCnt());
            Assert.False(AudioListener.pause);
            Assert.Equal(1f, AudioListener.volume);

            Application.LoadLevel("Shop");
            Run("frames 1", "resume", "wait 10", "quit");
            // In Shop, app-active time grows to 30 s and the activation count reaches 2, but
            // played time stays at 20.
            Assert.InRange(Played, 19.9f, 20.1f);
            Assert.InRange(PrefsKeysMain.getTotalTimeAppActive(), 29.9f, 30.1f);
            Assert.Equal(2, PrefsKeysMain.getTotalAppActiveCnt());
        }

        [Fact]
        public void TheTvFlickersWithItsSoundUntilTheCatBreaksIt()
        {
            Start();
            Run("wait 1", "click SinglePlayerButton OnClick", "wait 3");
            GameObject tv = GameObject.Find("TV");
            var offsets = new HashSet<Vector2>();
            for (int i = 0; i < 10; i++) { Run("wait 0.5"); offsets.Add(tv.renderer.material.mainTextureOffset); }
            // Ten samples at 0.5 s intervals with more than two distinct offsets show the texture
            // offset keeps changing.
            Assert.True(offsets.Count > 2);
            Assert.True(tv.audio.isPlaying && tv.audio.loop);

            // The player is placed beside the TV before the key press.
            NetworkPlayer.MyInstance.transform.position = new Vector3(6f, 0.25f, 0.1f);
            Run("frames 2", "key h");
            Renderer crack = GameObject.Find("TVCrack").renderer;
            Assert.True(crack.enabled);
            Assert.Equal("tv_cracked", crack.material.name);
            Vector2 off = tv.renderer.material.mainTextureOffset;
            Run("wait 5");
            Assert.False(tv.audio.isPlaying);
            Assert.Equal(off, tv.renderer.material.mainTextureOffset);
            // After breaking, the offset is frozen and the TV is either hidden or left at (0.5,
            // 0).
            Assert.True(!tv.renderer.enabled || off == new Vector2(0.5f, 0f));
        }

        [Fact]
        public void TheIntroMeowsAtSixTenthsAndHandsOverToTheGameCameraAtTwoPointOne()
        {
            Start(Example.Scenes.Level);
            GameObject intro = GameObject.Find("IntroCat"), introCamera = GameObject.Find("IntroCamera");
            IntroCat script = intro.GetComponent<IntroCat>();
            // The sound is silent at 0.5 s and playing by 0.7 s, bracketing the start at 0.6.
            Run("wait 0.5");
            Assert.False(intro.audio.isPlaying);
            Run("wait 0.2");
            Assert.True(intro.audio.isPlaying);
            Run("wait 1.3");
            // At 2.0 s the intro camera is still active; by 2.2 s the game camera, controls and
            // music have taken over.
            Assert.True(introCamera.activeSelf);
            Assert.False(script.camera.activeSelf || script.controls.activeSelf || script.musicSource.isPlaying);
            Run("wait 0.2");
            Assert.False(introCamera.activeSelf);
            Assert.True(script.camera.activeSelf && script.controls.activeSelf && script.musicSource.isPlaying);
        }

        [Fact]
        public void RegularCatSoundsPlayOnlyInAnInitialisedSceneOutsideCinematics()
        {
            Start(Example.Scenes.Level);
            GameState state = GameState.Instance;
            Run("frames 1");
            Assert.True(state.initializedScene);
            state.initializedScene = false;
            Host.Build(() =>
            {
                var sounds = new GameObject("Cat sounds").AddComponent<CharacterSounds>();
                sounds.playRegularSound = true;
                // Equal minimum and maximum periods fix the interval at 1 s, so 1.1 s is long
                // enough for a sound to be due.
                sounds.minPeriodBetweenSounds = sounds.maxPeriodBetweenSounds = 1f;
                sounds.regularSounds = new AnimationSoundSerialized { clips = new List<AudioClip> { AudioClip.Create("meow", 0.5f) },
                    randomVolume = true, minVolume = 0.5f, randomPitch = true, minPitch = 0.8f, maxPitch = 1.2f };
            });
            Run("wait 1.1");
            // No sound while the scene is flagged uninitialised, nor while a cinematic is active.
            Assert.Null(GameObject.Find("CappedSFX gameSounds"));
            state.initializedScene = state.cinematicAcive = true;
            Run("wait 1");
            Assert.Null(GameObject.Find("CappedSFX gameSounds"));

            state.cinematicAcive = false;
            Run("wait 1");
            AudioSource played = GameObject.Find("CappedSFX gameSounds").audio;
            Assert.True(played.isPlaying);
            Assert.Equal("meow", played.clip.name);
            // Volume and pitch fall inside the configured random ranges.
            Assert.InRange(played.volume, 0.5f, 1f);
            Assert.InRange(played.pitch, 0.8f, 1.2f);
        }

        [Fact]
        public void ASimpleSoundPlaysAfterItsDelayWithItsVolumeAndStops()
        {
            Start(Example.Scenes.Level);
            AudioSource clock = GameObject.Find("Clock").audio;
            // Silent at 0.9 s and playing by 1.1 s as a one-shot at volume 0.8.
            Run("wait 0.9");
            Assert.False(clock.isPlaying);
            Run("wait 0.2");
            Assert.True(clock.isPlaying && !clock.loop);
            Assert.Equal(0.8f, clock.volume);
            Assert.Equal(1f, clock.pitch);

            Run("click Clock stopSound");
            Assert.False(clock.isPlaying);
        }
    }
}
