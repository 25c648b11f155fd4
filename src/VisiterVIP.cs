/*
 * Scales the base visitor's dropped money and wait time by serialized modifiers.
 */
using UnityEngine;

public class VisiterVIP : Visiter
{
    [SerializeField] private float _moneyModifier = 2;
    [SerializeField] private float _watchModifier = 2f;

    protected override int CountDropMoney()
    {
        // With limits 10 and 20 the extra lies between 9 and 22; it is added to the base drop
        // before scaling and flooring.
        int droppedMoney = Mathf.FloorToInt(_moneyModifier * (base.CountDropMoney() + Random.Range(_minDroppedMoney * 0.9f, _maxDroppedMoney * 1.1f)));
        
        return droppedMoney;
    }
    protected override float CountWaitTime()
    {
        float wait = _watchModifier * base.CountWaitTime();
        
        return wait;
    }
}
