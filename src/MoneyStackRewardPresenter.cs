/*
 * Shows and hides the offer UI for the money stack instantly through an AppearManager, and prints
 * the current reward between a prefix and a postfix when shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MoneyStackRewardPresenter : RewardPresenter
{
    [SerializeField] private AppearManager _appearManager;
    [SerializeField] private MoneyStackReward _moneyStackReward;
    [SerializeField] private Text _rewardField;
    [SerializeField] private string _prefix;
    [SerializeField] private string _postfix;

    public override void Show()
    {
        _appearManager.Enable(0f);
        // The amount is read when Show runs, so it reflects the dino count at that moment.
        _rewardField.text = _prefix + _moneyStackReward.CurrentReward + _postfix;
    }

    public override void Hide()
    {
        _appearManager.Disable(0f);
    }
}
