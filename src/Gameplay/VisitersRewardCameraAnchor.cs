using CameraTools;
using Rewards;
using UnityEngine;
using UnityEngine.UI;
using Values;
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
            _visitersReward.Enable();
        }

        public void Enable()
        {
            SoundManager.Instance.PlaySound(SoundManager.Instance.VisitersRewardClip);
            SoundManager.Instance.PlayBackGroundAudio(false);
            
            Current.ItemRewarded = (int)RewardType.RandomVisitors;

            // Progress is saved here only when the environment's referrer equals the name of
            // RewardType.None.
            if (YandexGame.EnvironmentData.reffer == RewardType.None.ToString())
            {
                YandexGame.SaveProgress();
            }

            // Spawning starts before the camera retargets, so the anchor follows visitors already
            // under way.
            _visitersReward.ApplyReward();
            CameraManager.SetTarget(_cameraAnchor);

            var button = _cameraFollow.GetComponent<Button>();
            
            // The follow button stays blocked for the show duration so the player cannot pull the
            // camera away early.
            button.Disable(_showDuration);
        }

        public void Disable()
        {
            // Restores the weather track, which requires Weather to be a valid index into
            // BasicSongs.
            SoundManager.Instance.PlaySound(SoundManager.Instance.BasicSongs[(int)SoundManager.Instance.Weather]);
            SoundManager.Instance.PlayBackGroundAudio(true);
            CameraManager.ResetTarget();
        }
    }
}
