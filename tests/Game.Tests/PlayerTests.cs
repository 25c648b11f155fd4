/*
 * Checks joystick movement through text commands and through direct Joystick calls: how far the
 * player moves, which way the body faces, the animator's Velocity value, the camera following, and
 * the thresholds for starting and stopping.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerTests
    {
        [Fact]
        public void TheJoystickWalksThePlayerTurnsItAndTheCameraFollows()
        {
            ZooScene scene = Run.NewGame();
            Vector3 start = scene.Player.transform.position;
            Vector3 camera = scene.CameraFollow.transform.position;

            Run.Commands(scene, "joy 1 0", "wait 2");

            Vector3 walked = scene.Player.transform.position - start;
            // More than 5 units in 2 seconds means a speed above 2.5 per second, while sideways
            // drift stays under 1 unit.
            Assert.True(walked.x > 5f && Mathf.Abs(walked.z) < 1f, $"walked {walked}");
            // A dot product above 0.95 means the body faces within about 18 degrees of +x.
            Assert.True(Vector3.Dot(scene.PlayerBody.forward, Vector3.right) > 0.95f);
            Assert.Equal(1f, scene.PlayerAnimator.GetFloat("Velocity"));
            Assert.True(scene.CameraFollow.transform.position.x > camera.x + 3f);

            Run.Commands(scene, "joy 0 0");
            Vector3 stopped = scene.Player.transform.position;
            Run.Commands(scene, "wait 1");
            Assert.Equal(stopped, scene.Player.transform.position);
            Assert.Equal(0f, scene.PlayerAnimator.GetFloat("Velocity"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void MovementStartsOnlyAboveTheThresholdAndStopsAtZero()
        {
            ZooScene scene = Run.NewGame();

            // These four steps show a gap between starting and stopping: 0.05 does not start
            // movement, 0.5 does, 0.05 then keeps it going, and only zero stops it.
            scene.Joystick(new Vector2(0.05f, 0f));
            Assert.False(scene.PlayerMovement.IsMoving);
            scene.Joystick(new Vector2(0f, 0.5f));
            Assert.True(scene.PlayerMovement.IsMoving);
            scene.Joystick(new Vector2(0f, 0.05f));
            Assert.True(scene.PlayerMovement.IsMoving);
            scene.Joystick(Vector2.zero);
            Assert.False(scene.PlayerMovement.IsMoving);
        }
    }
}
