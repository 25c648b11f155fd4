/*
 * Reuses UI wads only when they are inactive and not mid-animation.
 */
using UnityEngine;
using DG.Tweening;

public class WadOfMoneyUIPool : ObjectsPool<WadOfMoneyUI>
{
    protected override bool Condition(WadOfMoneyUI obj) => 
        base.Condition(obj) && obj.IsPlaying == false;
}
