/*
 * Gameplay tests for scoring, attacks, boost, the riding platform, the dog and collision events,
 * run through the Harness base class. Most start single player from the Menu with Cat, steer the
 * cat with Run commands, and read back score, log lines and object states. Cat also stops the
 * camera easing round behind the cat. The remaining tests call Setup, build a small scene in
 * Host.Build and step it. BoostController's charge is private, so Charge reads it by reflection.
 * The Receiver component records the calls CustomCollision makes by method name.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using State = NPC_AI.AiState;

namespace Tests
{
    public class FunTests : Harness
    {
        /// <summary>
        /// GetField returns null if the field is missing, which makes this line throw. The unboxing
        /// cast also requires the field to be a float.
        /// </summary>
        static float Charge(BoostController b) =>
            (float)typeof(BoostController).GetField("chargedAmount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(b);

        // Single player from the Menu: the cat is made when the offline room is joined.
        NetworkPlayer Cat()
        {
            Start();
            Run("wait 3", "click SinglePlayerButton OnClick", "wait 3");
            // The camera keeps facing ahead instead of easing round behind the cat, so the axes steer along the world's.
            var camera = Object.FindObjectOfType<MoveCamera3rdPerson>();
            camera.slowComebackMovingX = camera.slowComebackStaticX = false;
            return NetworkPlayer.MyInstance;
        }

        /// <summary>
        /// Looks the object up by name, so a missing object throws here instead of returning null.
        /// </summary>
        static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

        public class Receiver : MonoBehaviour
        {
            public List<string> got = new List<string>();
            /// <summary>
            /// Records its own name followed by the sender's, so a call on Main from Vase is stored
            /// as "Main Vase".
            /// </summary>
            void Knocked(GameObject sender) { got.Add(name + " " + sender.name); }
        }

        // The cat turned round, within reach of Box2 (mass 1).
        void FacingBox2(NetworkPlayer cat)
        {
            // Box2 is reset to (0, 0.25, -3.5), so facing -z from z -2.4 puts the box 1.1 ahead.
            cat.transform.position = new Vector3(0f, 0.25f, -2.4f);
            cat.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }

        /// <summary>
        /// Counts every log line containing "proceed Attack" written so far, one per attack that
        /// went through.
        /// </summary>
        int Attacks() => Host.Log.FindAll(l => l.Contains("proceed Attack")).Count;

        [Fact]
        public void HittingABoxPushesItAndScoresOnceUntilAReset()
        {
            var cat = Cat();
            var box = GameObject.Find("Box2");
            // Walking toward -z for 0.6 s and attacking with h must push Box2 past z -5 and score
            // the 10-point mess once.
            Run("axis VerticalMain -1", "wait 0.6", "axis VerticalMain 0", "frames 2", "key h", "wait 1");
            Assert.True(box.transform.position.z < -5f);
            Assert.Equal(10, cat.Score);
            Assert.True(Logged("Points: MESS +10"));

            Run("axis VerticalMain -1", "wait 0.5", "axis VerticalMain 0", "wait 0.5", "key h", "wait 1");
            // A second approach and attack goes through, yet the already knocked box adds nothing.
            Assert.Equal(2, Attacks());
            Assert.Equal(10, cat.Score);

            Run("click NetworkReset ResetAll");
            // ResetAll puts the box back and clears the score, after which the same box can score
            // again.
            Assert.Equal(new Vector3(0f, 0.25f, -3.5f), box.transform.position);
            Assert.Equal(0, cat.Score);
            FacingBox2(cat);
            Run("key h", "wait 1");
            Assert.Equal(10, cat.Score);
        }

        [Fact]
        public void AttackIsRateLimitedScalesItsForceByMassHitsPlayersAndFiresCustomCollisions()
        {
            var cat = Cat();
            FacingBox2(cat);
            var attack = Object.FindObjectOfType<AttackController>();
            attack.attack();
            attack.attack(); // within timeBetweenAttacks: nothing
            Assert.Equal(1, Attacks());
            Run("wait 0.6");
            // The 0.6-second wait lets attacks through again, and Box2 is moved back within reach
            // for the next one.
            GameObject.Find("Box2").transform.position = new Vector3(0f, 0.25f, -3.5f);
            attack.attack();
            Assert.Equal(2, Attacks());

            // 0.1x below mass 0.25, 1x up to 1, then mass times up to 10x: speed = 500 * scale * 0.02 / mass
            var box = GameObject.Find("Box1");
            // Mass 0.1 gives 500 * 0.1 * 0.02 / 0.1 = 10, and mass 0.5 gives 500 * 1 * 0.02 / 0.5
            // = 20. Mass 5 gives 500 * 5 * 0.02 / 5 = 10, and mass 20 gives 500 * 10 * 0.02 / 20 =
            // 5.
            foreach (var (mass, speed) in new[] { (0.1f, 10f), (0.5f, 20f), (5f, 10f), (20f, 5f) })
            {
                box.rigidbody.mass = mass;
                // Cleared so each mass is measured from rest.
                box.rigidbody.velocity = Vector3.zero;
                attack.proceedAttackOnObject(box, Vector3.left);
                Run("frames 1");
                Assert.Equal(-speed, box.rigidbody.velocity.x, 3);
                // The upward speed is a tenth of the push, less one 0.02-second frame of gravity
                // at 9.81.
                Assert.Equal(speed / 10f, box.rigidbody.velocity.y + 9.81f * 0.02f, 3);
            }

            var receiver = new GameObject("Receiver").AddComponent<Receiver>();
            var custom = box.AddComponent<CustomCollision>();
            // With a CustomCollision on Box1, the attack itself triggers the event, with Box1 as
            // the sender.
            custom.eventReceiver = receiver.gameObject;
            custom.methodName = "Knocked";
            attack.proceedAttackOnObject(box, Vector3.left);
            Assert.Equal(new[] { "Receiver Box1" }, receiver.got);

            // An object posing as another player, on the attack's otherPlayerLayer. It sits at z
            // -3.6, in front of the cat, which FacingBox2 left at z -2.4 facing -z.
            var other = new GameObject("OtherCat") { layer = attack.otherPlayerLayer };
            other.transform.position = new Vector3(0f, 0.25f, -3.6f);
            other.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
            other.AddComponent<Rigidbody>();
            other.AddComponent<NetworkHitReceiver>();
            // The wait clears the attack cooldown, and hitting a player then scores 10 with the
            // HIT label.
            Run("wait 0.5");
            int score = cat.Score;
            Run("key h");
            Assert.Equal(score + 10, cat.Score);
            Assert.Equal("HIT +10", PointController.GetInstance().lastLabel);
        }

        [Fact]
        public void KnockedPointsScoreOnlyForTheLocalPlayerAndPassCreditAlong()
        {
            var cat = Cat();
            int me = PhotonNetwork.player.ID;
            var box3 = Find<NetworkPoints>("Box3");
            box3.ProcessHit(me + 1); // another player's hit scores nothing here
            // Box3 is set moving after the foreign hit, and a second later it is still checking
            // for mess.
            box3.rigidbody.velocity = new Vector3(0f, 1f, 3f);
            var box1 = Find<NetworkPoints>("Box1");
            // Box1 is placed between Box2 and the wall along -z.
            box1.transform.position = new Vector3(0f, 0.25f, -4.5f);
            var box2 = Find<NetworkPoints>("Box2");
            box2.ProcessHit(me);
            box2.rigidbody.velocity = new Vector3(0f, 0f, -10f); // into box1, which goes on to the wall
            Run("wait 1");
            Assert.True(box3.CheckingMess);
            // Box1 has taken the local player's ID from Box2's push and has finished checking. The
            // test expects 20 points in all for the local player.
            Assert.Equal(me, box1.LastPlayerID);
            Assert.False(box1.CheckingMess);
            Assert.Equal(20, cat.Score);
        }

        [Fact]
        public void BoostWhenChargedSpeedsTheCatUpForItsDuration()
        {
            var cat = Cat();
            var walk = cat.GetComponent<CharacterStats>().walkStats.data;
            float speed = walk.WALK_SPEED, run = walk.RUN_SPEED;
            Run("click BoostButton OnClick"); // not charged yet
            Assert.Equal(speed, walk.WALK_SPEED);
            Run("wait 8", "click BoostButton OnClick"); // 0.1 a second fills it in 10 s
            var particles = Find<ParticleSystem>("BoostParticles(Clone)");
            // Boost raises both walk and run speed by half.
            Assert.Equal(speed * 1.5f, walk.WALK_SPEED);
            Assert.Equal(run * 1.5f, walk.RUN_SPEED);
            Assert.True(particles.isPlaying);
            Run("wait 2.5");
            // The expected values fit a charge that drains from 1 to 0 over about five seconds of
            // boost: 0.5 at 2.5 s, and below 0.05 at 5.1 s, when speed is back to normal.
            Assert.Equal(0.5f, Charge(BoostController.Instance), 1);
            Run("wait 2.6");
            Assert.Equal(speed, walk.WALK_SPEED);
            Assert.False(particles.isPlaying);
            Assert.True(Charge(BoostController.Instance) < 0.05f);

            // A boost is started just before a restart. The new cat shares the same walk data
            // object, and the test expects its speeds back at the unboosted values.
            Run("wait 10", "click BoostButton OnClick", "click RestartButton OnClick", "wait 3");
            Assert.NotSame(cat, NetworkPlayer.MyInstance);
            Assert.Same(walk, NetworkPlayer.MyInstance.GetComponent<CharacterStats>().walkStats.data);
            Assert.Equal(speed, walk.WALK_SPEED);
            Assert.Equal(run, walk.RUN_SPEED);
        }

        [Fact]
        public void BoostChargesPerFrameAndByCombosAndSetChargeClamps()
        {
            Setup();
            BoostController boost = null;
            // With chargeTimeStep 1, 0.5 s of frames gives a charge of 0.5, and a combo adds 0.1
            // to make 0.6. The next second reaches the cap of 1.
            Host.Build(() => { boost = new GameObject("BoostController").AddComponent<BoostController>(); boost.chargeTimeStep = 1f; });
            Host.Advance(0.5f);
            Assert.Equal(0.5f, Charge(boost), 2);
            boost.chargeWithComboCompleted();
            Assert.Equal(0.6f, Charge(boost), 2);
            Host.Advance(1f);
            Assert.Equal(1f, Charge(boost));
            Assert.True(boost.isBoostAvailable());
            boost.chargeWithComboCompleted(); // charging stays off once full
            Assert.Equal(1f, Charge(boost));
            // setCharge clamps to the range 0 to 1, and an empty charge makes boost unavailable.
            boost.setCharge(1.4f);
            Assert.Equal(1f, Charge(boost));
            boost.setCharge(-0.2f);
            Assert.Equal(0f, Charge(boost));
            Assert.False(boost.isBoostAvailable());
        }

        [Fact]
        public void ThePlatformCarriesTheCatUntilMoveOrJumpAfterMinTimeToLeave()
        {
            var cat = Cat();
            var roomba = GameObject.Find("Roomba");
            var trigger = GameObject.Find("RoombaTrigger").collider;
            var move = Object.FindObjectOfType<MovementController>();
            // Placing the cat 0.4 above and 0.6 along z from the Roomba puts it in the trigger
            // within one frame. parentSwitched is then set, the cat moves to the riding layer, and
            // it turns kinematic.
            cat.transform.position = roomba.transform.position + new Vector3(0f, 0.4f, 0.6f);
            Run("frames 1");
            Assert.True(GameState.Instance.parentSwitched);
            Assert.Equal(Example.Scenes.RidingLayer, cat.gameObject.layer);
            Assert.True(cat.rigidbody.isKinematic);
            move.tryToMove(Vector2.up); // before minTimeToLeave: still on
            Assert.True(GameState.Instance.parentSwitched);
            Vector3 from = cat.transform.position;
            // A second later the cat sits at RoombaTop, having been carried more than 0.5.
            Run("wait 1");
            Assert.Equal(GameObject.Find("RoombaTop").transform.position, cat.transform.position);
            Assert.True(Vector3.Distance(from, cat.transform.position) > 0.5f);

            // Past minTimeToLeave, moving takes the cat off the platform. Physics and the player
            // layer return, and the trigger is off until it comes back within 2 s.
            move.tryToMove(Vector2.up);
            Assert.False(GameState.Instance.parentSwitched);
            Assert.Equal(Example.Scenes.PlayerLayer, cat.gameObject.layer);
            Assert.False(cat.rigidbody.isKinematic);
            Assert.False(trigger.enabled);
            Run("wait 2");
            Assert.True(trigger.enabled);

            cat.transform.position = roomba.transform.position + new Vector3(0f, 0.4f, 0.6f);
            // After 0.4 s back on the platform there must be exactly one FollowPoint. A jump then
            // takes the cat off just as a move does, and leaves it in the air.
            Run("frames 1", "wait 0.4");
            Assert.Single(cat.GetComponents<FollowPoint>());
            move.tryToJump();
            Assert.False(GameState.Instance.parentSwitched);
            Assert.True(MoveState.Instance.isFlying);
        }

        [Fact]
        public void TheDogChasesCatchesBarksPushesAndTakesAPointAway()
        {
            var cat = Cat();
            var dog = Find<NPC_AI>("Dog");
            Assert.Equal(State.FakeTween, dog.state);
            var seen = new List<State> { dog.state };
            // Moving left for 2 s and then forward for 0.75 s brings the cat to the dog.
            Run("axis HorizontalMain -1", "wait 2", "axis HorizontalMain 0", "axis VerticalMain 1", "wait 0.75", "axis VerticalMain 0");
            // Steps up to 200 frames until the dog barks. A state is added only when it differs
            // from the last one, so the list shows the order of states without repeats.
            for (int i = 0; i < 200 && dog.state != State.Barking; i++)
            {
                Run("frames 1");
                if (seen[seen.Count - 1] != dog.state) seen.Add(dog.state);
            }
            Run("frames 1");
            Assert.Equal(new[] { State.FakeTween, State.Chase, State.Barking }, seen);
            // Being caught costs the cat one point, and the push sends it off at a speed over 3.
            Assert.Equal(-1, cat.Score);
            Assert.Equal("barking", dog.animation.clip.name);
            Assert.True(cat.rigidbody.velocity.magnitude > 3f);
            Run("wait 5");
            // Five seconds after barking, the dog idles with chasing switched back on.
            Assert.Equal(State.Idle, dog.state);
            Assert.True(dog.chasingEnabled && dog.chasingCheckEnabled);
            Assert.False(Logged("Exception")); // nor before the cat was made
        }

        [Fact]
        public void TheDogCatchesOnCollisionStopsFarAwayAndIdlesWithoutAPath()
        {
            var cat = Cat();
            var dog = Find<NPC_AI>("Dog");
            dog.isCatchOnCollision = true;
            dog.followObject = cat.transform;
            // With catch-on-collision, the dog has to touch the cat, here placed at (-9, 0.25,
            // 3.5), to bark and take the point.
            cat.transform.position = new Vector3(-9f, 0.25f, 3.5f);
            Run("wait 3");
            Assert.Equal(State.Barking, dog.state);
            Assert.Equal(-1, cat.Score);

            dog.chasingEnabled = true;
            dog.chaseObject();
            cat.transform.position = new Vector3(20f, 0.25f, 10f); // beyond maxDistance 12
            Run("wait 1.2");
            // Once the cat is out of reach, the chase ends in idle within 1.2 s.
            Assert.Equal(State.Idle, dog.state);

            dog.fakePath = null;
            // Asking for FakeTween without a path falls back to Idle.
            dog.changeState(State.FakeTween);
            Assert.Equal(State.Idle, dog.state);

            var path = Find<FakeTweenPath>("DogPath");
            // Appends a copy of the first point. The calls run left to right, and getNextPoint
            // keeps a direction: the path runs 0, 1, 2, turns back at 2 to 1 and 0, then turns
            // again to 1. With loop on, 2 goes on to 0.
            path.tweenPoints.Add(path.tweenPoints[0]);
            Assert.Equal(new[] { 1, 2, 1, 0, 1 }, new[] { path.getNextPoint(0), path.getNextPoint(1), path.getNextPoint(2), path.getNextPoint(1), path.getNextPoint(0) });
            path.loop = true;
            Assert.Equal(0, path.getNextPoint(2));

            // A dead dog stays dead with the cat beside it and takes no point.
            dog.die();
            cat.transform.position = dog.transform.position + new Vector3(0.3f, 0f, 0f);
            Run("wait 1");
            Assert.Equal(State.Dead, dog.state);
            Assert.Equal(-1, cat.Score);
            Assert.False(Logged("Exception"));
        }

        /// <summary>
        /// Builds a dog with gravity off, looping idle1, walk and run clips, and the given start
        /// state.
        /// </summary>
        static NPC_AI Dog(string name, Vector3 at, State state)
        {
            var go = new GameObject(name);
            go.transform.position = at;
            go.AddComponent<Rigidbody>().useGravity = false;
            var animation = go.AddComponent<Animation>();
            foreach (var clip in new[] { "idle1", "walk", "run" })
                animation.AddClip(new AnimationClip { name = clip, length = 1f, wrapMode = WrapMode.Loop }, clip);
            var dog = go.AddComponent<NPC_AI>();
            dog.state = state;
            return dog;
        }

        [Fact]
        public void DogsStartingInChaseOrFreeRoamOnATableChaseAndRoamAround()
        {
            Setup();
            NPC_AI chaser = null, roamer = null;
            Host.Build(() =>
            {
                // The chasing dog is expected to head for this Player-tagged object, 20 along z.
                new GameObject("Cat") { tag = "Player" }.transform.position = new Vector3(0f, 0f, 20f);
                chaser = Dog("Chaser", Vector3.zero, State.Chase);
                chaser.chasingEnabled = true;
                chaser.screamAudio = new[] { AudioClip.Create("bark", 0.5f) };
                roamer = Dog("Roamer", new Vector3(30f, 3f, 0f), State.FreeRoam);
                // The roamer starts 3 up, on a table, with its roaming limited to a sphere.
                roamer.isFreeRoamSphereLimited = true;
            });
            float far = 0f;
            for (int i = 0; i < 150; i++)
            {
                Host.Step();
                // Tracks the roamer's greatest horizontal distance from its start over 150 steps.
                Vector3 d = roamer.transform.position - new Vector3(30f, 3f, 0f);
                far = Mathf.Max(far, new Vector2(d.x, d.z).magnitude);
            }
            Assert.False(Logged("Exception"));
            // The chaser has taken its bark clip and moved more than 5 toward the cat.
            Assert.Equal("bark", chaser.audio.clip.name);
            Assert.True(chaser.transform.position.z > 5f);
            Assert.True(far > 4f); // its targets lie 5 away on level ground, not mostly above it
        }

        [Fact]
        public void TheDogLeavingTweenWatchesForTheCatAgain()
        {
            var cat = Cat();
            var dog = Find<NPC_AI>("Dog");
            dog.changeState(State.Tween);
            dog.changeState(State.Normal);
            // After the dog leaves Tween through Normal, a cat 3 away must set off a chase within
            // 1.1 s.
            cat.transform.position = dog.transform.position + new Vector3(3f, 0f, 0f);
            Run("wait 1.1");
            Assert.Equal(State.Chase, dog.state);
        }

        [Fact]
        public void CustomCollisionCallsItsReceiversOnlyForMaskedTaggedObjects()
        {
            Setup();
            Receiver main = null, other = null;
            Rigidbody ball = null;
            Host.Build(() =>
            {
                main = new GameObject("Main").AddComponent<Receiver>();
                other = new GameObject("Other").AddComponent<Receiver>();
                var cc = new GameObject("Vase").AddComponent<CustomCollision>();
                cc.gameObject.AddComponent<BoxCollider>();
                // Only layer 8 counts, and the colliding object must carry the Ball tag. The main
                // receiver and each otherObjectsToCall entry are all called.
                cc.collisionMask = 1 << 8;
                cc.tagRequired = true;
                cc.tagIfRequired = "Ball";
                cc.eventReceiver = main.gameObject;
                cc.methodName = "Knocked";
                cc.otherObjectsToCall = new List<EventReceiverData> { new EventReceiverData { receiver = other.gameObject, method = "Knocked" } };
                ball = new GameObject("Ball").AddComponent<Rigidbody>();
                ball.gameObject.AddComponent<BoxCollider>();
                ball.gameObject.layer = 8;
                ball.transform.position = new Vector3(0, 2, 0);
            });
            Host.Advance(1f); // untagged ball lands on the vase
            Assert.Empty(main.got);
            ball.gameObject.tag = "Ball";
            ball.transform.position = new Vector3(0, 2, 0);
            Host.Advance(1f);
            // Once tagged, the ball's landing calls each receiver once, with the vase as sender.
            Assert.Equal(new[] { "Main Vase" }, main.got);
            Assert.Equal(new[] { "Other Vase" }, other.got);
            // On layer 9 the ball is outside the mask, so no further call is made.
            ball.gameObject.layer = 9;
            ball.transform.position = new Vector3(0, 2, 0);
            Host.Advance(1f);
            Assert.Single(main.got);
        }
    }
}
