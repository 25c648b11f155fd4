/*
 * A base for money pickers, with a serialized event for wads picked up.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class MoneyPicker : MonoBehaviour
{
    public UnityEvent<WadOfMoney> WadPicked;

    public abstract void Pick(WadOfMoney money);
}
