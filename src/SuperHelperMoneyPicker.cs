/*
 * Picks up money for a super helper. Its trigger hands each wad that is not yet picked to the
 * helper, and Pick reparents a wad under the stack, keeping its world position, before the stack's
 * Add coroutine takes it in.
 */
using System.Collections;
using UnityEngine;

public class SuperHelperMoneyPicker : MoneyPicker
{
    [SerializeField] private SuperHelper _superHelper;
    [SerializeField] private MoneyStack _moneyStack;

    public MoneyStack MoneyStack => _moneyStack;
    public int CollectedMoney => _moneyStack.AllMoneyAmount;

    public override void Pick(WadOfMoney money)
    {
        StartCoroutine(CollectAnimated(money));
    }

    private void OnTriggerEnter(Collider other)
    {
        var money = other.GetComponent<WadOfMoney>();

        // Unity's bool conversion rejects colliders with no WadOfMoney, and the IsPicked check
        // stops a wad from being handed over twice.
        if (money && money.IsPicked == false)
        {
            _superHelper.Collect(money);
        }
    }

    private IEnumerator CollectAnimated(WadOfMoney money)
    {
        money.transform.SetParent(MoneyStack.transform, true);
        yield return MoneyStack.Add(money);
    }
}
