/*
 * Turns each visitor entering this trigger into ticket income: a pooled wad of money is placed at
 * the visitor, given the current ticket cost, and added to a money stack that is wired to the
 * player's money picker at start.
 */
using UnityEngine;
using Zenject;

public class EnterTicketPay : MonoBehaviour
{
    [SerializeField] private MoneyStack _moneyStack;
    [SerializeField] private WadOfMoneyPool _wadOfMoneyPool;
    [SerializeField] private UpgradableValue _ticketCost;
    [Inject] private Player _player;

    private void Start()
    {
        _moneyStack.Init(_player.MoneyPicker);
    }

    private void OnTriggerEnter(Collider other)
    {
        Visiter visiter = other.GetComponent<Visiter>();

        if (visiter != null)
            Pay(visiter);
    }

    private void Pay(Visiter visiter)
    {
        WadOfMoney money = GetMoney(visiter.transform.position);
        // The cast truncates, so a cost of 4.9 pays 4.
        money.Init((int)_ticketCost.Value);
        _moneyStack.Add(money);
    }

    private WadOfMoney GetMoney(Vector3 from)
    {
        WadOfMoney money = _wadOfMoneyPool.GetObject();

        money.transform.position = from;
        
        return money;
    }
}
