/*
 * On Awake, builds the upgrade presenters of every configured shop. On Show, opens the shops panel
 * and shows the first shop that can be opened, if there is one.
 */
using System.Linq;
using DG.Tweening;
using Lofelt.NiceVibrations;
using UnityEngine;

public class ShopsManager : MonoBehaviour
{
    [SerializeField] private Shop[] _shops;
    [SerializeField] private AppearManager _shopsPanel;

    private void Awake()
    {
        foreach (Shop shop in _shops)
            shop.CreateUpgradePresenters();
    }

    public void Show()
    {
        _shopsPanel.Enable(0f);

        Shop firstUnlockedShop = _shops.FirstOrDefault(x => x.CanBeOpened == true);

        if (firstUnlockedShop != null)
            firstUnlockedShop.Show();
    }


    public void Hide()
    {
        _shopsPanel.Disable(0f);
    }
}
