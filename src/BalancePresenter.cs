/*
 * Shows the wallet balance. On start it prints the last printed value kept in PlayerPrefs, then on
 * each BalanceChanged it passes the new balance to PrintCounter and stores it.
 */
using UnityEngine;

public class BalancePresenter : TextCounter
{
    private const string LAST_PRINTED_AMOUNT_KEY = "last_printed_balance";

    [SerializeField]
    private WalletSO _wallet;

    private int LastPritnedBalance
    {
        get
        {
            // On the first read there is no stored value, so the current balance is saved first
            // and then returned.
            if (PlayerPrefs.HasKey(LAST_PRINTED_AMOUNT_KEY) == false)
                LastPritnedBalance = _wallet.Balance;

            return PlayerPrefs.GetInt(LAST_PRINTED_AMOUNT_KEY);
        }
        set => PlayerPrefs.SetInt(LAST_PRINTED_AMOUNT_KEY, value);
    }

    private void Start()
    {
        SetTextInternal(defaultColor, LastPritnedBalance);
        _wallet.BalanceChanged.AddListener(RefreshBalance);
    }

    public void Print()
    {
        SetTextInternal(defaultColor, LastPritnedBalance);
    }

    public void RefreshBalance()
    {
        counterDuration = 0.8f;

        PrintCounter(_wallet.Balance);

        // This is stored after printing, so the next start shows this balance rather than an older
        // one.
        LastPritnedBalance = _wallet.Balance;
    }
}
