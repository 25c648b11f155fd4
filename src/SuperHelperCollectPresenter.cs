/*
 * Shows a money helper's progress on a world marker. Init must run first to bind the helper and
 * player; after that, each CollectedAmountChanged event reprints the collected total and the
 * progress.
 */
using UnityEngine;

public class SuperHelperCollectPresenter : MonoBehaviour
{
    [SerializeField] private WorldMarkerWithProgress _marker;
    private IMoneyHelper _moneyHelper;
    
    public void Init(IMoneyHelper moneyHelper, Player player)
    {
        _moneyHelper = moneyHelper;
        _marker.Init(player);
        _moneyHelper.CollectedAmountChanged += UpdateInfo;
    }

    public void UpdateInfo()
    {
        UpdateMarker();
    }

    private void UpdateMarker()
    {
        _marker.PrintCounter(_moneyHelper.CollectedMoney);
        _marker.SetProgress(_moneyHelper.CollectProgress, 0.25f);
    }
}
