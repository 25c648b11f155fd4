/*
 * Flies a UI copy of a wad from a world position to the balance display. The point is mapped onto
 * the money canvas. One sequence spins, grows and jumps the copy to the balance pivot, and when
 * the jump ends a second sequence punches and shrinks it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class MoneyPickAnimation : MonoBehaviour
{
    [Header("Animation")] [SerializeField] private float _punchStrength;
    [SerializeField] private float _duration;

    [Header("Pool")] [SerializeField] private WadOfMoneyUIPool _wadOfMoneyUIPool;

    [Header("Balance")] [SerializeField] private RectTransform _balancePivotRect;
    [SerializeField] private RectTransform _balanceRect;

    [Header("Money Canvas")] [SerializeField] private RectTransform _moneyCanvas;
    private Camera _camera;

    private void Awake()
    {
        _camera = Camera.main;
    }

    public Coroutine PlayPickAnimation(Vector3 from)
    {
        return StartCoroutine(PickAnimation(from));
    }

    private IEnumerator PickAnimation(Vector3 from)
    {
        Transform wadOfMoney = _wadOfMoneyUIPool.GetObject().transform;
        wadOfMoney.SetParent(_moneyCanvas);

        Vector3 viewportPoint = _camera.WorldToViewportPoint(from);

        // Viewport coordinates run 0 to 1 and the canvas centre becomes the origin: on a 1080-wide
        // canvas a viewport x of 0.75 gives 0.75 * 1080 - 540 = 270.
        wadOfMoney.localPosition =
            new Vector3((viewportPoint.x * _moneyCanvas.sizeDelta.x) - (_moneyCanvas.sizeDelta.x * 0.5f),
                (viewportPoint.y * _moneyCanvas.sizeDelta.y) - (_moneyCanvas.sizeDelta.y * 0.5f));

        Vector2 pivotScreenPoint = _balancePivotRect.anchoredPosition;

        var periodOfTime = 0.2f;

        Sequence flyingSequence = DOTween.Sequence();

        flyingSequence.Insert(0,
            wadOfMoney.DOLocalRotate(new Vector3(0, 0, 360), _duration,
                RotateMode.LocalAxisAdd));
        flyingSequence.Insert(0,
            wadOfMoney.DOScale(Vector3.one, periodOfTime).From(Vector3.zero));
        // The jump lasts 0.1 s longer than the other tweens, so it sets the sequence length. Its
        // callback starts the shrink, which this coroutine does not wait for.
        flyingSequence.Insert(0,
            wadOfMoney
                .DOLocalJump(pivotScreenPoint, _punchStrength, 1, _duration + 0.1f).OnComplete(() =>
                {
                    Sequence appearSequence = DOTween.Sequence();
                    appearSequence.Insert(0,
                        wadOfMoney.DOPunchScale(Vector3.one * 0.125f, periodOfTime));
                    // SetDelay acts on the returned sequence, so the whole appear sequence waits
                    // 0.1 s before punching and shrinking to zero over 0.2 s.
                    appearSequence.Insert(0, wadOfMoney.transform.DOScale(Vector3.zero, periodOfTime)).SetDelay(0.1f);
                    appearSequence.Play();
                }));

        flyingSequence.Insert(0,
            wadOfMoney.DOLocalMove(pivotScreenPoint, _duration, true));

        yield return flyingSequence.WaitForCompletion();
    }
}
