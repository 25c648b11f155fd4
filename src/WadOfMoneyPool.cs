/*
 * Hands out inactive, free wads, reactivating each one with its collider enabled and its pick
 * state cleared.
 */
using UnityEngine;

public class WadOfMoneyPool : ObjectsPool<WadOfMoney>
{
    public override void OnGetObject(WadOfMoney obj)
    {
        obj.gameObject.SetActive(true);
        obj.GetComponent<Collider>().enabled = true;
        obj.ResetPickedState();
    }

    protected override bool Condition(WadOfMoney obj) => 
        base.Condition(obj) && obj.IsFree;
}
