using Common.Currency;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Zenject;

namespace Gameplay
{
    public class SatietyRewardPresenter : RewardPresenter
    {
        [SerializeField] private SatietyReward _satietyReward = default;
        [SerializeField] private RewardView _rewardView = default;
        [Inject] private AverageSatietyCounter _averageSatietyCounter = default;

        public void Enable()
        {
            // Each Enable adds another listener; calling it twice without Disable grants the
            // currency twice per click.
            _rewardView.Submit.onClick.AddListener(() => CurrencyManager.Instance.Add(CurrencyType.SoftCurrency, _count, "Ad"));
        }

        public void Disable()
        {
            // Removes every listener on the button, including any added elsewhere.
            _rewardView.Submit.onClick.RemoveAllListeners();
        }
        
        private void UpdateState()
        {
            _rewardView.TipText.text = GetTipText();
            _rewardView.AddValue.text = "+" + _count;
            _rewardView.MultAmount.gameObject.SetActive(false);

            // Button state is computed only when shown, so affordability changes while open are
            // not reflected until the next Show.
            if (CurrencyManager.Instance.CanSpend(_price, _currencyType))
            {
                ColorBlock block = _rewardView.Submit.colors;
                block.normalColor = _canBuyColor;
                _rewardView.Submit.colors = block;
                _rewardView.Cost.RemoveFromMask();
                _rewardView.Submit.interactable = true;
            }
            else
            {
                ColorBlock block = _rewardView.Submit.colors;
                block.normalColor = _cannotBuyColor;
                _rewardView.Submit.colors = block;
                _rewardView.Cost.PutInMask();
                _rewardView.Submit.interactable = false;
            }
        }

        public override void Show()
        {
            // The flag is set before UpdateState and base.Show so the shown state is already true
            // while they run.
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
