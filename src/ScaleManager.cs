/*
 * Shows and hides an object by scaling it between its scale at initialization and a set hidden
 * scale. Enable and Disable run the one-time initialization, stop the previous scaling, then
 * either snap the scale when the curve is empty or start Scaling with that curve, duration and
 * delay.
 */
using System.Collections;
using UnityEngine;

public class ScaleManager : AppearManager
{
    [Space]
    [SerializeField] private Vector3 _disappearedScale;
    [Space]
    [SerializeField] private bool _disableWhenDisappear;

    private Vector3 _defaultScale;
    private CustomCoroutine<Vector3, AnimationCurve, float, float, bool> _scaling;

    public override void Enable(float delay)
    {
        InitializeOnce();
        _scaling.Stop();
        // Activated before scaling starts, since Unity cannot run a coroutine on an inactive
        // object.
        gameObject.SetActive(true);

        if (IsEmpty(_appearingCurve))
            transform.localScale = _defaultScale;
        else
            _scaling.Start(_defaultScale, _appearingCurve, _appearingDuration, delay, false);
    }

    public override void Disable(float delay)
    {
        InitializeOnce();
        _scaling.Stop();

        // An inactive object cannot run the coroutine, so hiding snaps to the hidden scale
        // instead.
        if (IsEmpty(_disappearingCurve) || gameObject.activeInHierarchy == false)
        {
            transform.localScale = _disappearedScale;

            if (_disableWhenDisappear)
                gameObject.SetActive(false);
        }
        else
        {
            _scaling.Start(_disappearedScale, _disappearingCurve, _disappearingDuration, delay, _disableWhenDisappear);
        }
    }

    protected override void Initialize()
    {
        base.Initialize();

        // Whatever scale the object has when first initialized becomes the shown scale.
        _defaultScale = transform.localScale;
        _scaling = new CustomCoroutine<Vector3, AnimationCurve, float, float, bool>(this, Scaling);

        if (IsEmpty(_appearingCurve))
            _appearingDuration = 0f;

        if (IsEmpty(_disappearingCurve))
            _disappearingDuration = 0f;
    }

    private static bool IsEmpty(AnimationCurve curve) => curve == null || curve.length == 0;

    private IEnumerator Scaling(Vector3 finalScale, AnimationCurve curve, float duration, float delay, bool disableWhenFinish)
    {
        yield return new WaitForSeconds(delay);

        // Read after the delay, so the animation starts from the scale at that moment.
        Vector3 startScale = transform.localScale;
        float time = 0f;

        // Follows the curve over the duration, then the exact scale is set.
        while (time < duration)
        {
            yield return null;

            time += Time.deltaTime;
            // LerpUnclamped lets curve values outside 0 to 1 overshoot; with duration 0.5, after
            // 0.1 seconds the curve is read at 0.2.
            transform.localScale = Vector3.LerpUnclamped(startScale, finalScale, curve.Evaluate(time / duration));
        }

        // Needed because the last frame usually passes the duration; a zero duration skips the
        // loop and lands here at once.
        transform.localScale = finalScale;

        if (disableWhenFinish)
        {
            gameObject.SetActive(false);
        }
    }
}
