/*
 * Collects money wads into a wallet. Touching a person or a MoneyStack, by trigger or collision,
 * starts a short animated pull of that stack's top wad. When the wad arrives, Pick adds its
 * MoneyAmount to _wallet, raises WadPicked and hides the wad.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PlayerMoneyPicker : MoneyPicker
{
    [SerializeField] private WalletSO _wallet;
    [SerializeField] private MoneyPickAnimation _moneyPickAnimation;
    
    /// <summary>
    /// Pays MoneyAmount, matching AllMoneyAmount.
    /// </summary>
    public override void Pick(WadOfMoney money)
    {
        money.transform.SetParent(transform);

        // The pick effect plays where the wad is, before the wad is hidden.
        _moneyPickAnimation.PlayPickAnimation(money.transform.position);
        _wallet.Replenish(money.MoneyAmount);
        // Raised before the wad is deactivated; MoneyStack.OnPicked listens here to drop the wad
        // from its list.
        WadPicked?.Invoke(money);
        money.gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.TryGetComponent(out BasePerson person))
        {
            // A person is read through its MoneyStack, so both branches end at that stack's top
            // wad.
            TryPickFrom(person.MoneyStack.transform);
        }
        else if (other.gameObject.TryGetComponent(out MoneyStack moneyStack))
        {
            TryPickFrom(moneyStack.transform);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.TryGetComponent(out BasePerson person))
        {
            TryPickFrom(person.MoneyStack.transform);
        }
        else if (other.gameObject.TryGetComponent(out MoneyStack moneyStack))
        {
            TryPickFrom(moneyStack.transform);
        }
    }

    private void TryPickFrom(Transform moneyHolder)
    {
        if (moneyHolder.TryGetComponent(out MoneyStack moneyStack))
        {
            if (moneyStack.WadOfMonies.Count == 0)
                return;
            WadOfMoney wadOfMoney = moneyStack.WadOfMonies[moneyStack.WadOfMonies.Count - 1];
            // A disabled collider means this wad is already moving, pulled by this class or by
            // MoneyStack's pick loop, so it is not taken twice.
            if (wadOfMoney.GetComponent<Collider>().enabled == false)
                return;

            StartCoroutine(PickAnimated(wadOfMoney));
        }
    }

    private IEnumerator PickAnimated(WadOfMoney money)
    {
        money.GetComponent<Collider>().enabled = false;

        Sequence sequence = DOTween.Sequence();

        // A fixed 0.2 second pull, separate from MoneyStack's _duration.
        sequence.Append(money.transform.DOMove(transform.position, 0.2f));
        sequence.Join(money.transform.DORotate(transform.eulerAngles, 0.2f));

        yield return sequence.WaitForCompletion();

        Pick(money);
    }
}
