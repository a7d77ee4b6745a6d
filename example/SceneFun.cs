using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Example
{
    // The fun of the level: the cat's attack and boost parts; in the level three knockable boxes that score (to the left
    // of the spawn point, a wall behind them), a robot vacuum platform, the dog on a short path, the PointController, the
    // BoostController and the boost button. Try `key h`, `click BoostButton OnClick`, `click NetworkReset ResetAll`;
    // the status shows the charge, the last points label, riding and the dog's state.
    public static partial class Scenes
    {
        public const int PlayerLayer = 10;
        public const int RidingLayer = 11;
        public const string BoostParticlesName = "BoostParticles";

        static partial void RegisterFun()
        {
            Host.Build(() =>
            {
                var particles = new GameObject(BoostParticlesName);
                particles.AddComponent<ParticleSystem>();
                particles.AddComponent<ParticleController>();
                Host.RegisterAsset(BoostParticlesName, particles);
            });
            Program.StatusParts.Add(() =>
            {
                var boost = Object.FindObjectOfType<BoostController>();
                if (boost == null || Application.loadedLevelName != Level) return null;
                float charge = (float)typeof(BoostController).GetField("chargedAmount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boost);
                var dog = GameObject.Find("Dog");
                return string.Format(CultureInfo.InvariantCulture, "charge={0:0.00} label={1} riding={2} dog={3}", charge,
                    PointController.GetInstance().lastLabel ?? "-", GameState.Instance.parentSwitched, dog == null ? "none" : dog.GetComponent<NPC_AI>().state.ToString());
            });
        }

        static partial void PrefabFun(GameObject cat)
        {
            cat.layer = PlayerLayer;
            cat.AddComponent<NetworkHitReceiver>();
        }

        static partial void LevelFun()
        {
            var particles = Resources.Load(BoostParticlesName) as GameObject;
            foreach (CharacterData character in MainCharacters.Instance.characters)
                character.boostStats.boostParticlesPrefab = particles;

            var points = new GameObject("PointController").AddComponent<PointController>();
            points.catHitSoundWhoosh.clips = new List<AudioClip> { AudioClip.Create("whoosh", 0.3f) };
            points.catHitSoundPunch.clips = new List<AudioClip> { AudioClip.Create("punch", 0.3f) };
            new GameObject("BoostController").AddComponent<BoostController>().chargeTimeStep = 0.1f;
            new GameObject("NetworkReset").AddComponent<NetworkReset>();

            var movement = GameObject.Find("MovementController");
            var attack = movement.AddComponent<AttackController>();
            attack.layersToHit = 1 << 0 | 1 << attack.otherPlayerLayer;
            movement.GetComponent<MovementController>().attackController = attack;
            var button = new GameObject("BoostButton").AddComponent<UIButtonMessage>();
            button.target = movement;
            button.functionName = "tryStartBoost";

            // Boxes 3.5 to the left of the default spawn point: light, normal (straight left) and heavy; a wall stops what is knocked away.
            float[] masses = { 0.2f, 1f, 5f };
            for (int i = 0; i < masses.Length; i++)
            {
                var box = new GameObject("Box" + (i + 1));
                box.transform.position = new Vector3(-3.5f, 0.25f, i - 1f);
                box.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
                box.AddComponent<Rigidbody>().mass = masses[i];
                box.AddComponent<NetworkPoints>().soundOnCollision.clips = new List<AudioClip> { AudioClip.Create("thud", 0.3f) };
            }
            var wall = new GameObject("BoxWall");
            wall.transform.position = new Vector3(-6f, 0.5f, 0f);
            wall.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1f, 4f);

            // The robot vacuum goes to and fro at x 3..6, 3 behind the spawn point; its trigger carries the cat on its top.
            var roomba = new GameObject("Roomba");
            roomba.transform.position = new Vector3(3f, 0.1f, -3f);
            roomba.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.2f, 0.8f);
            roomba.AddComponent<Rigidbody>().mass = 5f;
            roomba.AddComponent<Animation>();
            var vacuum = roomba.AddComponent<NPC_AI>();
            vacuum.state = NPC_AI.AiState.FakeTween;
            vacuum.tweenSpeed = 1f;
            vacuum.fakePath = Path("RoombaPath", new Vector3(3f, 0.1f, -3f), new Vector3(6f, 0.1f, -3f));
            var top = Point(roomba, "RoombaTop", new Vector3(3f, 0.46f, -3f));
            var seat = new GameObject("RoombaTrigger");
            seat.transform.parent = roomba.transform;
            seat.transform.localPosition = new Vector3(0f, 0.3f, 0f);
            var trigger = seat.AddComponent<BoxCollider>();
            trigger.size = new Vector3(1f, 0.4f, 1f);
            trigger.isTrigger = true;
            var switcher = seat.AddComponent<SwitchPlayersParent>();
            switcher.playerMask = 1 << PlayerLayer;
            switcher.parentTransform = top;
            switcher.moveController = movement.GetComponent<MovementController>();
            switcher.LayerToChange = RidingLayer;

            // The dog walks between two points left behind the spawn point; it chases a cat within 4 and catches it within 2.
            var dog = new GameObject("Dog");
            dog.transform.position = new Vector3(-7f, 0.25f, -6f);
            dog.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.5f, 0.9f);
            dog.AddComponent<Rigidbody>().mass = 3f;
            var animation = dog.AddComponent<Animation>();
            foreach (var clip in new[] { "idle1", "walk", "run", "run_panik", "barking" })
                animation.AddClip(new AnimationClip { name = clip, length = 1f, wrapMode = WrapMode.Loop }, clip);
            dog.AddComponent<NPCAnimationSound>().barkSound = new AnimationSoundSerialized { clips = new List<AudioClip> { AudioClip.Create("bark", 0.5f) } };
            var ai = dog.AddComponent<NPC_AI>();
            ai.state = NPC_AI.AiState.FakeTween;
            ai.chasingEnabled = ai.chasingCheckEnabled = ai.stopCheckEnabled = true;
            ai.isCatchOnCollision = false;
            ai.catchReceiver = dog;
            ai.catchFunctionName = "dogCatchTarget";
            ai.sight = 4f;
            ai.maxDistance = 12f;
            ai.chasingSpeed = 4f;
            ai.tweenSpeed = 1.5f;
            ai.HIT_FORCE = 300f;
            ai.screamAudio = new[] { AudioClip.Create("bark", 0.5f) };
            ai.fakePath = Path("DogPath", new Vector3(-7f, 0.25f, -6f), new Vector3(-10f, 0.25f, -6f));
        }

        static FakeTweenPath Path(string name, Vector3 from, Vector3 to)
        {
            var path = new GameObject(name);
            var tween = path.AddComponent<FakeTweenPath>();
            tween.tweenPoints = new List<Transform> { Point(path, name + "A", from), Point(path, name + "B", to) };
            return tween;
        }
    }
}
