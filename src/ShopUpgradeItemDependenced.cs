/*
 * Gates a shop upgrade item on other upgradable values. The item is active while any listed value
 * is strictly above its own threshold. It rechecks this whenever one of those values changes, then
 * raises DependenceValueChanched.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopUpgradeItemDependenced : ShopUpgradeItem
{
    [Serializable]
    private class DependenceCondition
    {
        [SerializeField] private UpgradableValue _dependenceValue;
        [SerializeField] private float _minValueToUnlock;

        public UpgradableValue DependenceValue => _dependenceValue;
        public float MinValueToUnlock => _minValueToUnlock;

        /// <summary>
        /// The comparison is strict: with a threshold of 10, a value of exactly 10 does not meet
        /// the condition.
        /// </summary>
        public bool IsCondition => DependenceValue.Value > _minValueToUnlock;
    }

    public UnityEvent DependenceValueChanched;

    [SerializeField, Space] private DependenceCondition[] _dependenceConditions;

    private bool IsConditions => _dependenceConditions.Any(x => x.IsCondition);

    private void Awake()
    {
        for (int i = 0; i < _dependenceConditions.Length; i++)
        {
            _dependenceConditions[i].DependenceValue.ValueChanged += OnDependenceValueChanchedInvoke;
        }

        IsActive = IsConditions;
        // Uses the lowest threshold as the displayed condition. Min throws on an empty array, so
        // at least one condition must be configured.
        ConditionValue = _dependenceConditions.Min(x => x.MinValueToUnlock);
    }

    private void OnDependenceValueChanchedInvoke()
    {
        IsActive = IsConditions;
        DependenceValueChanched?.Invoke();
    }

    public override void Print()
    {
        base.Print();
    }
}
