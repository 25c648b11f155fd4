/*
 * Holds the player's balance as a shared asset. BalanceLoader sets it through Load. Purchase and
 * Replenish change it, remember the previous value in LastBalance and raise BalanceChanged, which
 * BalancePresenter listens to. A PlayerPrefs mark decides whether Add works at all.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Data/Wallet")]
public class WalletSO : ScriptableObject
{
    private const string OLD_WALLET_KEY = "old_wallet";

    public UnityEvent BalanceChanged;

    [SerializeField]
    private int _balance;

    public int Balance { get => _balance; private set => _balance = value; }
    /// <summary>
    /// This is the balance before the latest Purchase or Replenish; Load leaves it unchanged.
    /// </summary>
    public int LastBalance { get; private set; }

    private bool _isAdminAccount;

    public void Load(int money)
    {
        // Loading raises no BalanceChanged, so listeners must read Balance themselves.
        Balance = money;
    }

    public bool IsAbleToBuy(ICostable costable)
    {
        return Balance >= costable.Price;
    }

    public void Purchase(ICostable costable)
    {
        // An unaffordable purchase returns with nothing changed. For example, balance 100 and
        // price 30 give 70, with LastBalance 100.
        if (IsAbleToBuy(costable) == false)
            return;

        LastBalance = Balance;

        if (Balance >= costable.Price)
            Balance -= costable.Price;
        else
            return;

        PlayerPrefs.SetInt("Money", Balance);
        BalanceChanged?.Invoke();
    }

    public void Replenish(int value)
    {
        LastBalance = Balance;

        // There is no bound here, so a negative value lowers the balance.
        Balance += value;

        BalanceChanged?.Invoke();
    }

    /// <summary>
    /// Only a wallet with no old-wallet mark becomes an admin account, and the mark is written at
    /// once, so Add gives money on the first start only.
    /// </summary>
    public void MakeAdminAccount()
    {
        _isAdminAccount = PlayerPrefs.HasKey(OLD_WALLET_KEY) == false;
        MakeDefaultMark();
    }

    public void RemoveAdminAccount()
    {
        _isAdminAccount = false;
    }

    public void MakeDefaultMark()
    {
        PlayerPrefs.SetInt(OLD_WALLET_KEY, 1);
    }

    public void Add(int value)
    {
        // Outside an admin account the call does nothing.
        if (_isAdminAccount)
            Replenish(value);
    }

    /// <summary>
    /// This is run from the inspector's context menu on the asset.
    /// </summary>
    [ContextMenu(nameof(Replanish100))]
    public void Replanish100()
    {
        Replenish(100);
    }

    [ContextMenu(nameof(Replanish1000))]
    public void Replanish1000()
    {
        Replenish(1000);
    }
}
