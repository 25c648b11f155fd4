/*
 * Shows the visitors reward offer and prints its visitor count. The count is refreshed on Show,
 * Hide and whenever the dinos manager reports that the visitors amount went down.
 */
using UnityEngine;
using Zenject;

namespace Gameplay
{
    public class VisitersRewardPresenter : RewardPresenter
    {
        [SerializeField] private RewardView _rewardView = default;
        [SerializeField] private VisitersReward _visitersReward = default;
        [Inject] private DinosManager _dinosManager = default;
    
        public override void Show()
        {
            _isShowed = true;
            UpdateAddValue();
            base.Show();
        }

        public override void Hide()
        {
            _isShowed = false;
            // Hide also refreshes the printed value, so the offer holds the current count when it
            // is shown next.
            UpdateAddValue();
            base.Hide();
        }

        private void UpdateAddValue()
        {
            _rewardView.PrintAddValue(_visitersReward.VisitersToSpawn);
        }

        private void Awake()
        {
            _dinosManager.OnVisitersAmountDown += UpdateAddValue;
        }
        
        private void OnEnable() {
        }
    }
}
