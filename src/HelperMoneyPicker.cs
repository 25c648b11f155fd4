/*
 * Pulls each wad the helper touches toward it before handing it over. A trigger contact claims the
 * wad. A coroutine then drags it toward the moving helper with growing speed for a fixed time.
 * After that the wad is parented to the helper's drop point and given to Collect through Pick.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HelperMoneyPicker : MoneyPicker
{
    [SerializeField] private MoneyHelper _moneyHelper;
    [SerializeField] private float _pullingSpeed;
    [SerializeField] private float _acceleration;

    private Transform Bagpack => _moneyHelper.DropPoint;

    /// <summary>
    /// Hands the wad to the helper, which hides and counts it; expected to run only after the wad
    /// has landed on the backpack.
    /// </summary>
    public override void Pick(WadOfMoney money)
    {
        _moneyHelper.Collect(money);
    }

    private void OnTriggerEnter(Collider other)
    {
        // A full backpack takes no more wads.
        if (other.TryGetComponent(out WadOfMoney money) == false || enabled == false || money.IsPicked || _moneyHelper.IsFullyCollected)
            return;

        // Marking the wad picked at once stops later trigger contacts from starting a second pull
        // for the same wad.
        money.Pick();
        StartCoroutine(CollectAnimated(money));
    }

    private IEnumerator CollectAnimated(WadOfMoney money)
    {
        Transform helperTransform = _moneyHelper.transform;
        money.transform.SetParent(null);

        var timer = 0f;
        var speed = _pullingSpeed;
        const float landingTime = .35f;

        Vector3 helperPosition = helperTransform.position;
        
        // The loop ends on time, not on arrival: with speed 5 and acceleration 10 it stops after
        // about 0.35 s, near 8.5 units per second.
        while (timer <= landingTime)
        {
            money.transform.position = Vector3.MoveTowards(money.transform.position, helperPosition, speed * Time.deltaTime);
            money.transform.rotation = helperTransform.rotation;
            speed += _acceleration * Time.deltaTime;

            // The target is refreshed after the move, so each step chases where the helper stood a
            // frame earlier.
            helperPosition = _moneyHelper.transform.position;
            
            timer += Time.deltaTime;
            
            yield return null;
        }
        
        money.transform.SetParent(Bagpack);
        Pick(money);
    }
}
