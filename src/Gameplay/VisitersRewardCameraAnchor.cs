/*
 * Moves the camera to a fixed anchor for _showDuration seconds after the visitors reward is
 * applied. It records the rewarded item, may save progress, and disables the camera's button for
 * the same period.
 */
using UnityEngine;
using UnityEngine.UI;
using YG;

namespace Gameplay
{
    public class VisitersRewardCameraAnchor : MonoBehaviour
    {
        [SerializeField] private CameraAnchor _cameraAnchor = default;
        [SerializeField] private float _showDuration = default;
        [SerializeField, Space] private VisitersReward _visitersReward = default;
        [SerializeField] private CameraFollow _cameraFollow = default;

        private void Awake()
        {
            _visitersReward.Applied.AddListener(Enable);
        }

        public void Enable()
        {
            Current.ItemRewarded = (int)RewardType.RandomVisitors;

            // Progress is saved only when the referrer string equals the name of RewardType.None.
            if (YandexGame.EnvironmentData.reffer == RewardType.None.ToString())
            {
                YandexGame.SaveProgress();
            }

            _cameraFollow.SetAnchor(_cameraAnchor);
            // Disable removes the anchor after the same duration that is passed to the button
            // below.
            Invoke(nameof(Disable), _showDuration);

            var button = _cameraFollow.GetComponent<Button>();
            
            button.Disable(_showDuration);
        }

        public void Disable()
        {
            _cameraFollow.RemoveAnchor(_cameraAnchor);
        }
    }
}
