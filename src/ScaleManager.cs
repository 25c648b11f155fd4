using System.Collections;
using UnityEngine;

public class ScaleManager : AppearManager
{
    [Space]
    [SerializeField] private Vector3 _disappearedScale;
    [Space]
    [SerializeField] private bool _disableWhenDisappear;

    private Vector3 _defaultScale;
    private float _defaultSqrDifference;
    private CustomCoroutine<Vector3, AnimationCurve, float, float, bool> _scaling;

    /// <summary>
    /// The delay only applies when animating. Without an appearing curve the scale snaps at once.
    /// The object is activated either way.
    /// </summary>
    public override void Enable(float delay)
    {
        if (_appearingCurve is null)
            transform.localScale = _defaultScale;
        else
            _scaling.StartWithIEnumerator(Scaling(_defaultScale, _appearingCurve, _appearingDuration, delay, false));

        gameObject.SetActive(true);
    }

    public override void Disable(float delay)
    {
        // Without a curve, deactivation happens right away. With one, it waits until the animation
        // ends.
        if (_disappearingCurve is null)
        {
            transform.localScale = _disappearedScale;

            if (_disableWhenDisappear)
                gameObject.SetActive(false);
        }
        else
        {
            _scaling.StartWithIEnumerator(Scaling(_disappearedScale, _disappearingCurve, _disappearingDuration, delay, _disableWhenDisappear));
        }
    }

    protected override void Initialize()
    {
        base.Initialize();

        // The scale at load counts as the fully shown size.
        _defaultScale = transform.localScale;
        _defaultSqrDifference = Vector3.SqrMagnitude(_defaultScale - _disappearedScale);

        if (_appearingCurve is null)
            _appearingDuration = 0f;

        if (_disappearingCurve is null)
            _disappearingDuration = 0f;
    }

    private IEnumerator Scaling(Vector3 finalScale, AnimationCurve curve, float duration, float delay, bool disableWhenFinish)
    {
        // The start scale and elapsed time are taken after the delay, not at the call.
        yield return new WaitForSeconds(delay);

        float sign = transform.localScale.x > finalScale.x ? -1f : 1f;
        float time = 0f;
        float progress;
        Vector3 targetScale = transform.localScale;

        // Ends within 0.1 units of the target (squared 0.01), then the exact scale is set.
        while ((targetScale - finalScale).sqrMagnitude > 0.01f)
        {
            yield return null;

            time += Time.deltaTime;
            progress = curve.Evaluate(time / duration);
            targetScale += sign * _defaultSqrDifference * progress * new Vector3(1f, 1f, 1f);
            transform.localScale = targetScale;
        }

        transform.localScale = finalScale;

        if (disableWhenFinish)
        {
            gameObject.SetActive(false);
        }
    }
}
