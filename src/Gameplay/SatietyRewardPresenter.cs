/*
 * Offers the satiety reward when average satiety drops low enough, and sends button clicks to
 * SatietyReward.Watch. Enable and Disable wire and unwire both the click and the satiety-change
 * subscription. Show refreshes the tip, amount and button before base.Show, greying out the button
 * when the wallet cannot cover the price.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Gameplay
{
    public class SatietyRewardPresenter : RewardPresenter
    {
        [SerializeField] private SatietyReward _satietyReward = default;
        [SerializeField] private RewardView _rewardView = default;
        [SerializeField] private WalletSO _wallet = default;
        [Inject] private AverageSatietyCounter _averageSatietyCounter = default;

        public void Enable()
        {
            // Each Enable adds another listener; calling it twice without Disable starts the ad
            // twice per click.
            _rewardView.Submit.onClick.AddListener(_satietyReward.Watch);
            _averageSatietyCounter.OnSatietyChanged += OnSatietyChanged;
        }

        public void Disable()
        {
            // This clears every listener on the button, including any added outside this class,
            // not only the one Enable added.
            _rewardView.Submit.onClick.RemoveAllListeners();
            _averageSatietyCounter.OnSatietyChanged -= OnSatietyChanged;
        }

        private void OnSatietyChanged()
        {
            // With a threshold of 30, an average of 30 or below shows the offer once, and later
            // changes are ignored until Hide clears _isShowed.
            if (_isShowed == false && _averageSatietyCounter.Satiety <= _satietyReward.OfferAtAvgSatiety)
                Show();
        }
        
        /// <summary>
        /// This runs only from Show, so the button's colour and interactable state do not follow
        /// balance changes while the offer stays open.
        /// </summary>
        private void UpdateState()
        {
            _rewardView.TipText.text = GetTipText();
            _rewardView.PrintAddValue(_count);
            _rewardView.MultAmount.gameObject.SetActive(false);

            // A balance exactly equal to the price counts as affordable.
            if (_wallet.Balance >= _price)
            {
                ColorBlock block = _rewardView.Submit.colors;
                block.normalColor = _canBuyColor;
                _rewardView.Submit.colors = block;
                _rewardView.Submit.interactable = true;
            }
            else
            {
                ColorBlock block = _rewardView.Submit.colors;
                block.normalColor = _cannotBuyColor;
                _rewardView.Submit.colors = block;
                _rewardView.Submit.interactable = false;
            }
        }

        public override void Show()
        {
            _isShowed = true;
            UpdateState();
            base.Show();
        }

        public override void Hide()
        {
            _isShowed = false;
            base.Hide();
        }
    }
}
