/*
 * Spawns a pooled wad of money at a thrower and plays its drop animation. Drop places the wad
 * under this dropper at the thrower's position and rotation. A coroutine then sets the wad's
 * amount, runs a delayed DOTween sequence of movement tweens and finally lifts the wad slightly.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class MoneyDropper : MonoBehaviour
{
    [Header("Drop settings")] [SerializeField] private float _dropHeight;
    [SerializeField] private float _strength;
    [SerializeField] private Vector2Int _wadsAmount;

    [SerializeField] private AnimationSettings _appearWadsSettings;

    [Header("Pools")]
    [SerializeField]
    private WadOfMoneyPool _wadOfMoneyPool;

    public void Drop(Transform thrower, int moneyAmount)
    {
        Vector3 from = thrower.position;
        WadOfMoney money = _wadOfMoneyPool.GetObject();
        money.transform.SetParent(transform);
        money.transform.rotation = thrower.rotation;
        money.transform.position = from;

        StartCoroutine(DropWadOfMoney(money, from, moneyAmount));
    }

    private IEnumerator DropWadOfMoney(WadOfMoney money, Vector3 from, int moneyAmount)
    {
        money.Init(moneyAmount);
        var distance = 1;

        // Both offsets follow this dropper's forward axis, not the thrower's: to lies one unit
        // ahead, and mid lies one unit behind and _dropHeight up.
        Vector3 to = from + transform.TransformDirection(Vector3.forward) * distance;
        Vector3 mid = from - transform.TransformDirection(Vector3.forward) * distance + Vector3.up * _dropHeight;

        const float heightHighPoint = 1.6f;
        Vector3 top = from + Vector3.up * heightHighPoint;

        Sequence animationSequence = DOTween
            .Sequence().PrependInterval(_appearWadsSettings.StartDelay).SetAutoKill(true);

        animationSequence.Insert(0,
            money.transform.DOMove(to, _appearWadsSettings.Duration).SetEase(Ease.Linear));
        // The wad is turned 180 degrees about its own up axis before any tween starts.
        money.transform.Rotate(0, 180, 0);
        animationSequence.Insert(0, money.transform.DOJump(from, _strength, 1, _appearWadsSettings.Duration));
        animationSequence.Insert(0,
            money.transform.DOPath(new[] { to, mid, top, from }, _appearWadsSettings.Duration, PathType.CubicBezier)
                .SetLookAt(0));
        // This tween's setter ignores its value, so it only spans Duration inside the sequence.
        animationSequence.Insert(0,
            DOTween.To(value => { }, 0, 100, _appearWadsSettings.Duration));

        yield return animationSequence.WaitForCompletion();

        // Subtracting Vector3.down / 4 adds 0.25 to the local y, raising the wad a quarter unit
        // once the sequence completes.
        money.transform.localPosition = money.transform.localPosition - Vector3.down / 4;
    }
}
