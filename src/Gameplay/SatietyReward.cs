/*
 * Raises the satiety of each purchased enclosure by a fixed amount when the reward is applied,
 * capping it at the top of that enclosure's satiety range. The presenter shows the offer once
 * average satiety falls to OfferAtAvgSatiety.
 */
using UnityEngine;
using Zenject;

namespace Gameplay
{
    public class SatietyReward : Reward
    {
        [SerializeField] private SatietyRewardPresenter _satietyRewardPresenter = default;
        [SerializeField] private float _addSatietyAmount = default;
        [SerializeField] private float _offerAtAvgSatiety = default;
        [Inject] private EnclosuresManager _enclosuresManager = default;

        public float AddSatietyAmount => _addSatietyAmount;
        public float OfferAtAvgSatiety => _offerAtAvgSatiety;

        protected override void Awake()
        {
            base.Awake();
            _rewardPresenter = _satietyRewardPresenter;
        }

        public override void ApplyReward()
        {
            // Every bought enclosure gets the same amount up to its full satiety; with none bought the reward grants
            // nothing.
            foreach (var item in _enclosuresManager.PurchasedEnclosures)
            {
                // Example: satiety 70, add amount 50 and a range top of 100 gives
                // ChangeSatiety(100), because only the upper bound is applied.
                item.ChangeSatiety(Mathf.Min(item.Satiety + _addSatietyAmount, item.Info.SatieteDiapasone.y));
            }
        }
    }
}
