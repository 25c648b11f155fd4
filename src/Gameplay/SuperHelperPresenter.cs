/*
 * Shows the super helper offer, with a tutorial layout until the offer has been hidden once and
 * the common layout afterwards. A click starts the reward's ad through Watch.
 */
using DG.Tweening;
using UnityEngine;

namespace Gameplay
{
    public class SuperHelperPresenter : RewardPresenter
    {
        private const string FIRST_TAP_KEY = "super_helper_first_tap";
        
        [SerializeField] private SuperHelperReward _superHelperReward = default;
        [SerializeField] private RewardView _rewardView = default;
        [Space]
        [SerializeField] private GameObject _tutorialParent = default;
        [SerializeField] private GameObject _commonRewardParent = default;

        /// <summary>
        /// Stored in PlayerPrefs as 1 or 0, with 0 as the default, so it persists between sessions.
        /// </summary>
        private bool IsFirstClicked
        {
            get => PlayerPrefs.GetInt(FIRST_TAP_KEY, 0) == 1;
            set => PlayerPrefs.SetInt(FIRST_TAP_KEY, value ? 1 : 0);
        }

        public void OnClick()
        {
            _superHelperReward.Watch();
        }

        public override void Show()
        {
            _tutorialParent.SetActive(!IsFirstClicked);
            _commonRewardParent.SetActive(IsFirstClicked);
            _rewardView.Enable();
            base.Show();
        }

        public override void Hide()
        {
            // The flag is set on the first Hide whether or not the player clicked, so the tutorial
            // shows only once.
            if (!IsFirstClicked)
            {
                IsFirstClicked = true;   
            }
            
            _rewardView.Disable();
            base.Hide();
        }
    }
}
