/*
 * Turns the object to face along the line from the main camera. It rotates once at Start and then
 * every Update or every LateUpdate, depending on the mode. Each Euler angle is limited to plus or
 * minus its clamp value.
 */
using UnityEngine;

namespace Lonely.Yandex.UnityPremade
{
    public class RotateToCamera : MonoBehaviour
    {
        [SerializeField] private RotateFrequencyMode _frequencyMode = RotateFrequencyMode.FRAME_UPDATE;
        [SerializeField] private RotateDirectionMode _directionMode = RotateDirectionMode.REGULAR;
        [Header("Angle")]
        [SerializeField, Range(0, 180)] private int _xClamp = 180;
        [SerializeField, Range(0, 180)] private int _yClamp = 180;
        [SerializeField, Range(0, 180)] private int _zClamp = 180;
        private Transform _camera;
        private float _directionMult = 1f;

        private void Awake()
        {
            var cam = Camera.main;
            // Without a main camera, _camera stays null and Rotate does nothing.
            if (cam == null) { return; }
            _camera = cam.transform;
        }

        private void Start()
        {
            switch (_directionMode)
            {
                case RotateDirectionMode.INVERTED:
                    // A multiplier of -1 flips the look direction, so the object's forward axis
                    // points toward the camera instead of away from it.
                    _directionMult = -1f;
                    break;
            }

            // Always rotates once at Start, then each frame in the chosen mode.
            Rotate();
        }

        private void Update()
        {
            // Only one of Update and LateUpdate rotates, depending on the chosen frequency mode.
            if (_frequencyMode != RotateFrequencyMode.FRAME_UPDATE) { return; }
            Rotate();
        }

        private void LateUpdate()
        {
            if (_frequencyMode != RotateFrequencyMode.LATE_FRAME_UPDATE) { return; }
            Rotate();
        }

        private void Rotate()
        {
            if (_camera == null) { return; }
            var relativeTo = transform.position - _camera.position;

            // The vector from the camera to the object becomes the forward axis, with world up as
            // the reference.
            var rotation = Quaternion.LookRotation(relativeTo * _directionMult, Vector3.up);

            transform.rotation = ClampAngles(rotation.eulerAngles);
        }

        private Quaternion ClampAngles(Vector3 eulerAngles)
        {
            return Quaternion.Euler(
                            ClampAngle(eulerAngles.x, _xClamp),
                            ClampAngle(eulerAngles.y, _yClamp),
                            ClampAngle(eulerAngles.z, _zClamp)
                        );

            float ClampAngle(float angle, float limit)
            {
                // eulerAngles range from 0 to 360, so 350 becomes -10, and with a limit of 5 it
                // clamps to -5. A limit of 180 leaves any angle unchanged.
                if (angle > 180f) { angle -= 360f; }
                return Mathf.Clamp(angle, -limit, limit);
            }
        }
    }
}
