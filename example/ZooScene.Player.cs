/*
 * Builds the player object with its body, animator, gravity-free rigidbody and capsule, the
 * movement controller and move-state switcher, and a camera rig that follows it, then adds the
 * Player component that holds them. LinkPlayer switches the movement state when an egg is
 * collected or dropped, and OnJoystick passes joystick input to movement. BuildPlayer must run
 * before LinkPlayer and before any code that reads Player.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>The player: body, rigidbody, animator, movement; the camera rig that follows it; its installer.</summary>
    public partial class ZooScene
    {
        public Player Player { get; private set; }
        public PlayerMovementController PlayerMovement { get; private set; }
        public PlayerMoveStateSwitcher PlayerMoveStateSwitcher { get; private set; }
        public Transform PlayerBody { get; private set; }
        public Animator PlayerAnimator { get; private set; }
        public CameraFollow CameraFollow { get; private set; }
        public Camera MainCamera { get; private set; }

        partial void BuildPlayer()
        {
            GameObject player = Add("Player");
            player.tag = "Player";
            PlayerBody = Add("Body", player.transform).transform;
            PlayerAnimator = PlayerBody.gameObject.AddComponent<Animator>();
            var rigidbody = player.AddComponent<Rigidbody>();
            rigidbody.useGravity = false;
            // A capsule keeps Unity's default height of 2, so a centre one unit up puts its bottom
            // at the player's pivot.
            player.AddComponent<CapsuleCollider>().center = Vector3.up;

            var speedRatio = player.AddComponent<MoveAndAnimSpeedRatio>().Set("_movementSpeedRatio", 300f);
            PlayerMovement = player.AddComponent<PlayerMovementController>()
                .Set("_body", PlayerBody).Set("_rigidbody", rigidbody).Set("_animator", PlayerAnimator).Set("_speedRatio", speedRatio)
                .Set("_startMovementThreshold", 0.1f).Set("_maxSpeedThreshold", 1f)
                .Set("_movementSpeed", 300f).Set("_rotationSpeed", 10f);
            PlayerMoveStateSwitcher = player.AddComponent<PlayerMoveStateSwitcher>().Set("_animator", PlayerAnimator);

            CameraFollow = Add<CameraFollow>("Camera Rig")
                .Set("_player", player.transform).Set("_cameraAnchors", new List<CameraAnchor>())
                .Set("_followSpeed", 5f).Set("_anchorFollowSpeed", 3f);
            // The camera sits 14 up and 10 back from the rig and is pitched 55 degrees down, so it
            // looks at the rig from above and behind. The MainCamera tag lets Camera.main find it.
            MainCamera = Add<Camera>("Main Camera", CameraFollow.transform, new Vector3(0f, 14f, -10f));
            MainCamera.tag = "MainCamera";
            MainCamera.transform.localRotation = Quaternion.Euler(55f, 0f, 0f);

            // Player is added last so it can be given the finished movement controller and camera
            // rig.
            Player = player.AddComponent<Player>().Set("_movementController", PlayerMovement).Set("_cameraFollow", CameraFollow);
            Add<PlayerInstaller>("Player Installer").Set("_player", Player);
        }

        partial void LinkPlayer()
        {
            // Collecting an egg switches to egg movement, and dropping it switches back to common
            // movement. Player.EggHolder must already be set when this runs.
            Player.EggHolder.Collected.AddListener(PlayerMoveStateSwitcher.EggMovement);
            Player.EggHolder.Dropped.AddListener(PlayerMoveStateSwitcher.CommonMovement);
        }

        partial void OnJoystick(Vector2 direction) => Player.MovementController.UpdateMovementDirection(direction);
    }
}
