/*
 * Keeps the wallet balance across sessions. On Awake it loads WalletSO from a JSON file in the
 * persistent data folder, or from the inspector default. On pause or quit it writes the balance
 * back. A PlayerPrefs key named like the file marks that a save exists.
 */
using System.IO;
using UnityEngine;
using Zenject;

public class BalanceLoader : MonoBehaviour
{
    private const string WALLET_FILE_NAME = "Money";

    [SerializeField]
    private WalletSO _wallet;
    [SerializeField]
    private int _defaultMoneyAmount;

    [Inject]
    private Player _player;
    [Inject]
    private DinosManager _dinosManager;

    private void Awake() => Load();

    public void Load()
    {
        // The file is read only when the key exists, and Save sets the key and the file together,
        // so a first run falls through to _defaultMoneyAmount.
        if (PlayerPrefs.HasKey(WALLET_FILE_NAME))
        {
            JsonMoney money = JsonUtility.FromJson<JsonMoney>(File.ReadAllText(Application.persistentDataPath + $"/{WALLET_FILE_NAME}.json"));

            _wallet.Load(money.MoneyAmount);
        }
        else
        {
            _wallet.Load(_defaultMoneyAmount);
        }
    }

    public void Save()
    {
        JsonMoney json = new JsonMoney(_wallet.Balance);
        // Saving also sets the player's spent amount to the dinos' purchase cost whenever it is
        // zero or below.
        if (_player.SpentMoneyAmount <= 0)
        {
            _player.SpentMoneyAmount = _dinosManager.DinosPurchaseCost;
        }

        File.WriteAllText(Application.persistentDataPath + $"/{WALLET_FILE_NAME}.json", JsonUtility.ToJson(json));
        PlayerPrefs.SetInt(WALLET_FILE_NAME, _wallet.Balance);
    }

    private void OnApplicationPause(bool pauseStatus) => Save();

    private void OnApplicationQuit() => Save();
}
