using UnityEngine;

public class SuperHelperCollectPresenter : MonoBehaviour
{
    [SerializeField] private WorldMarkerWithProgress _marker;
    private IMoneyHelper _moneyHelper;
    
    public void Init(IMoneyHelper moneyHelper, Player player)
    {
        _moneyHelper = moneyHelper;
    }

    public void UpdateInfo()
    {
        UpdateMarker();
    }

    private void UpdateMarker()
    {
        var target = _moneyHelper.Target;
        // Progress counts up as the target's Amount counts down: with Capacity 5 and Amount 5 it
        // shows 1, with Amount 1 it shows 5.
        _marker.SetCurrentProgress(_moneyHelper.Capacity - target.Amount + 1);

        // The max is reset only when the target is back at full Amount.
        if (_moneyHelper.Capacity == target.Amount) 
            _marker.ResetMaxValue(target.MaxMoney);
    }
}
