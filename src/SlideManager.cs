/*
 * Shows and hides a UI element by sliding its anchored position between two set positions. Enable
 * and Disable run the one-time initialization, stop the previous slide, then either snap the
 * position when the curve is empty or start Sliding with that curve, duration and delay.
 */
using System.Collections;
using UnityEngine;

public class SlideManager : AppearManager
{
    [Space]
    [SerializeField] private Vector2 _appearedPosition;
    [SerializeField] private Vector2 _disappearedPosition;
    [Space]
    [SerializeField] private bool _disableWhenDisappear;

    private RectTransform _rectTransform;
    private CustomCoroutine<Vector2, AnimationCurve, float, float, bool> _sliding;

    public override void Enable(float delay)
    {
        InitializeOnce();
        _sliding.Stop();
        // Activated before sliding starts, since Unity cannot run a coroutine on an inactive
        // object.
        gameObject.SetActive(true);

        if (IsEmpty(_appearingCurve))
            _rectTransform.anchoredPosition = _appearedPosition;
        else
            _sliding.Start(_appearedPosition, _appearingCurve, _appearingDuration, delay, false);
    }

    public override void Disable(float delay)
    {
        InitializeOnce();
        _sliding.Stop();

        // An inactive object cannot run the coroutine, so hiding snaps to the hidden position
        // instead.
        if (IsEmpty(_disappearingCurve) || gameObject.activeInHierarchy == false)
        {
            _rectTransform.anchoredPosition = _disappearedPosition;

            if (_disableWhenDisappear)
                gameObject.SetActive(false);
        }
        else
        {
            _sliding.Start(_disappearedPosition, _disappearingCurve, _disappearingDuration, delay, _disableWhenDisappear);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();

        // The cast throws unless the object has a RectTransform, so this component needs a UI
        // element.
        _rectTransform = (RectTransform)transform;
        _sliding = new CustomCoroutine<Vector2, AnimationCurve, float, float, bool>(this, Sliding);
    }

    private static bool IsEmpty(AnimationCurve curve) => curve == null || curve.length == 0;

    private IEnumerator Sliding(Vector2 finalPosition, AnimationCurve curve, float duration, float delay, bool disableWhenFinish)
    {
        yield return new WaitForSeconds(delay);

        // Read after the delay, so the slide starts from wherever the element is at that moment.
        Vector2 startPosition = _rectTransform.anchoredPosition;
        float time = 0f;

        // Follows the curve over the duration, then the exact position is set.
        while (time < duration)
        {
            yield return null;

            time += Time.deltaTime;
            // LerpUnclamped lets curve values outside 0 to 1 slide past either end position.
            _rectTransform.anchoredPosition = Vector2.LerpUnclamped(startPosition, finalPosition, curve.Evaluate(time / duration));
        }

        // Set exactly because the last frame usually passes the duration; a duration of zero or
        // less skips the loop entirely.
        _rectTransform.anchoredPosition = finalPosition;

        if (disableWhenFinish)
        {
            gameObject.SetActive(false);
        }
    }
}
