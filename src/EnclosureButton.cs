/*
 * Connects a UI button to buying its enclosure with the wallet asset.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnclosureButton : MonoBehaviour
{
    [SerializeField] private Enclosure _enclosure;
    [SerializeField] private Button _button;

    [SerializeField] private WalletSO _wallet;

    private void Awake()
    {
        _button.onClick.AddListener(Buy);
    }

    public void MakeInteractive()
    {
        _button.interactable = true;
    }

    public void MakeNotInteractive()
    {
        _button.interactable = false;
    }

    private void Buy()
    {
        // An enclosure that is already bought, or one the wallet can't afford, returns without
        // charging, so repeated clicks charge only once.
        if (_enclosure.Buyable.IsPurchased || _wallet.IsAbleToBuy(_enclosure.Buyable) == false)
            return;

        // The wallet is charged first, then the enclosure is marked bought, and only then is the
        // buyable told.
        _wallet.Purchase(_enclosure.Buyable);
        _enclosure.Purchase();
        _enclosure.Buyable.OnPurchased();
    }
}
