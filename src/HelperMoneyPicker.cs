using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HelperMoneyPicker : MoneyPicker
{
    [SerializeField] private MoneyHelper _moneyHelper;
    [SerializeField] private float _pullingSpeed;
    [SerializeField] private float _acceleration;
    private int _moneyAmount;

    private Transform Bagpack => 
        _moneyHelper.Pull(_pullingSpeed, _acceleration);

    /// <summary>
    /// Returns the wad to the shared pool and counts it; expected to run only after the wad has
    /// landed on the backpack.
    /// </summary>
    public override void Pick(WadOfMoney money)
    {
        WadOfMoneyPool.System.Release(money);
        _moneyAmount++;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out WadOfMoney money) == false || enabled == false)
            return;

        // The required amount is raised on contact, before the fly-in animation finishes, so the
        // helper's total updates immediately.
        _moneyHelper.AddRequiredAmount(_moneyHelper.MoneyCalculation(money.Value));
        StartCoroutine(CollectAnimated(money));
    }

    private IEnumerator CollectAnimated(WadOfMoney money)
    {
        Transform helperTransform = _moneyHelper.transform;
        money.transform.SetParent(null);

        var timer = 0f;
        const float landingTime = .35f;

        Vector3 helperPosition = helperTransform.position;
        
        // Each frame re-reads the helper position so the wad chases a moving helper for about 0.35
        // seconds.
        while (timer <= landingTime)
        {
            // Reading Bagpack calls Pull with the speed and acceleration every time, so each
            // access here advances the pull.
            Bagpack.position = helperPosition;
            money.MoveTo(helperPosition);
            money.RotateTo(helperTransform.rotation);

            helperPosition = _moneyHelper.transform.position;
            
            timer += Time.deltaTime;
            
            yield return null;
        }
        
        money.SetParent(Bagpack);
        money.AddCallback(() => Pick(money));
    }
}
