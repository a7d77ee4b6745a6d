/*
 * Adds movement to the cat prefab: eight legacy animation clips, the WalkAnimations names that
 * refer to them, and collision masks for the ground and climb layers. In the level it sets up the
 * floor layer and a ledge with a ladder leading to it. It also creates the input, game state, move
 * state and movement objects and wires them to each other and to the scene's GameflowController,
 * then makes four on-screen buttons aimed at the input object. The status line reports the
 * player's position, velocity and state flags.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Example
{
    // Moving the cat: its clips, animation and collision parts; in the level a floor on the ground layer, a ladder up to a
    // ledge (climb layer trigger; character 1 may not use it), the MoveState flags, the movement and input objects and
    // the on-screen buttons. Try `axis VerticalMain 1`, `key Jump`, `click JumpButton OnClick`, `click PauseButton OnClick`.
    public static partial class Scenes
    {
        /// <summary>
        /// Layer indices; masks are made as 1 &lt;&lt; layer, so ground is 256 and climb is 512.
        /// </summary>
        public const int GroundLayer = 8;
        public const int ClimbLayer = 9;

        static partial void RegisterMovement()
        {
            Program.StatusParts.Add(() =>
            {
                var move = Object.FindObjectOfType<MovementController>();
                // Returns null, not an empty string, before the movement controller or its player
                // exists.
                if (move == null || move.playerObject == null) return null;
                var cat = move.playerObject;
                return string.Format(CultureInfo.InvariantCulture, "pos={0} vel={1} move={2} flying={3} paused={4}", cat.transform.position,
                    cat.rigidbody.velocity, MoveState.Instance.currentMoveState, MoveState.Instance.isFlying, GameState.Instance.pausedGame);
            });
        }

        static partial void PrefabMovement(GameObject cat)
        {
            var animation = cat.AddComponent<Animation>();
            // Each clip is added under its own name, so the WalkAnimations strings below find it.
            // Continuous motions loop and one-shot actions play once.
            foreach (var clip in new[] { Clip("A_idle", 2f, WrapMode.Loop), Clip("A_walk", 1f, WrapMode.Loop), Clip("A_run", 0.6f, WrapMode.Loop),
                Clip("A_jump_idle", 0.8f, WrapMode.Once), Clip("A_climb_start", 0.4f, WrapMode.Once), Clip("A_climb", 1f, WrapMode.Loop),
                Clip("A_climb_end", 0.5f, WrapMode.Once), Clip("A_hit", 0.4f, WrapMode.Once) })
                animation.AddClip(clip, clip.name);
            var clips = cat.AddComponent<WalkAnimations>();
            clips.idle = "A_idle";
            clips.walk = "A_walk";
            clips.run = "A_run";
            clips.jump = "A_jump_idle";
            // With this flag and both clips present, AnimationManager's climb start and end return
            // the clip lengths, 0.4 s and 0.5 s, in place of the default time.
            clips.isClimbDivided = true;
            clips.climbStart = "A_climb_start";
            clips.climbMiddle = "A_climb";
            clips.climbEnd = "A_climb_end";
            // With a single attack clip, AnimationManager's turn order (index + 1) % 1 always
            // gives 0, so every attack plays A_hit.
            clips.attackAnimations = new List<string> { "A_hit" };
            cat.AddComponent<MultiplayerAnimationManager>().walkAnimations = clips;
            var collisions = cat.AddComponent<CollisionHandler>();
            collisions.groundMask = 1 << GroundLayer;
            collisions.climbMask = 1 << ClimbLayer;
        }

        /// <summary>
        /// The clips have no curves, only a name, a length and a wrap mode.
        /// </summary>
        static AnimationClip Clip(string name, float length, WrapMode wrap) => new AnimationClip { name = name, length = length, wrapMode = wrap };

        static partial void LevelMovement()
        {
            // Expects an active object named Ground, since GameObject.Find returns null otherwise;
            // BuildLevel runs LevelCore before this part.
            GameObject.Find("Ground").layer = GroundLayer;

            // A ladder 12 ahead of the spawn point up to a ledge 3 high; the cat gets off on the ledge.
            var ledge = new GameObject("Ledge") { layer = GroundLayer };
            // A box 3 high centred at y 1.5 spans y 0 to 3 and z 13 to 17.
            ledge.transform.position = new Vector3(0f, 1.5f, 15f);
            ledge.AddComponent<BoxCollider>().size = new Vector3(4f, 3f, 4f);
            var ladderObject = new GameObject("Ladder") { layer = ClimbLayer };
            ladderObject.transform.position = new Vector3(0f, 1.5f, 12f);
            var trigger = ladderObject.AddComponent<BoxCollider>();
            // The thin trigger spans z 11.8 to 12.2, just in front of the ledge face at z 13.
            trigger.size = new Vector3(1f, 3f, 0.4f);
            trigger.isTrigger = true;
            var ladder = ladderObject.AddComponent<Ladder>();
            // Start is near the floor at 0.5, end is just above the ledge top at 3.2, and the
            // go-to point is 2 further forward, at z 14 on top of the ledge.
            ladder.startPoint = LadderPoint(ladderObject, "LadderStart", new Vector3(0f, 0.5f, 12f));
            ladder.endPoint = LadderPoint(ladderObject, "LadderEnd", new Vector3(0f, 3.2f, 12f));
            ladder.goToPoint = LadderPoint(ladderObject, "LadderGoTo", new Vector3(0f, 3.5f, 14f));
            ladderObject.AddComponent<BlockLadderForCharacters>().charactersToDisableLadder = new List<int> { 1 };

            // Made before the state objects: the input's OnDisable still moves through them when the level unloads.
            var input = new GameObject("InputController");
            var inputController = input.AddComponent<InputController>();
            new GameObject("GameState").AddComponent<GameState>();
            var state = new GameObject("MoveState").AddComponent<MoveState>();
            // Starts walking with walk, jump, double jump, rotate and attack all allowed.
            state.currentMoveState = MoveState.moveState.Walk;
            state.canWalk = state.canJump = state.canDoubleJump = state.canRotate = state.canAttack = true;

            var movement = new GameObject("MovementController");
            var move = movement.AddComponent<MovementController>();
            move.walkController = movement.AddComponent<WalkingController>();
            // Relies on a GameflowController already built by an earlier level part; without one
            // the next line throws.
            var flow = Object.FindObjectOfType<GameflowController>();
            flow.moveController = move;

            inputController.moveController = move;
            inputController.gameflowController = flow;
            input.AddComponent<KeyboardInputReceiver>().inputController = inputController;
            var gui = input.AddComponent<GuiBindings>();
            gui.inputController = inputController;
            // Each button gets one UIButtonMessage sending its method to the input object.
            foreach (var (button, method) in new[] { ("JumpButton", "jumpPressed"), ("PauseButton", "pausePressed"), ("ResumeButton", "resumePressed"), ("HitButton", "hitPressed") })
            {
                var message = new GameObject(button).AddComponent<UIButtonMessage>();
                message.target = input;
                message.functionName = method;
            }
        }

        /// <summary>
        /// The position is in world coordinates, so the point keeps the given spot even though it
        /// is parented under the ladder.
        /// </summary>
        static Transform LadderPoint(GameObject parent, string name, Vector3 position)
        {
            var point = new GameObject(name).transform;
            point.parent = parent.transform;
            point.position = position;
            return point;
        }
    }
}
