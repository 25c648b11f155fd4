/*
 * Carries a money amount for a pooled wad with a Rigidbody and reports the first pick through
 * OnPicked; the pool uses IsFree to decide reuse.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Rigidbody))]
public class WadOfMoney : MonoBehaviour
{
    public UnityAction<WadOfMoney> OnPicked;

    public bool IsPicked { get; private set; } = false;
    public bool IsFree { get; set; } = true;
    public int MoneyAmount { get; private set; }
    public Rigidbody Rigidbody { get; private set; }

    private void Awake()
    {
        Rigidbody = GetComponent<Rigidbody>();
    }

    public void Init(int moneyAmount)
    {
        MoneyAmount = moneyAmount;
        IsFree = true;
    }

    public void Disable()
    {
        IsPicked = false;
        IsFree = false;
    }

    public void Pick()
    {
        // Ignores repeat picks, so OnPicked fires once until ResetPickedState clears the flag.
        if(IsPicked == false)
        {
            IsPicked = true;
            OnPicked?.Invoke(this);
        }
    }

    public void ResetPickedState() => IsPicked = false;
}
