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
    private float _defaultSqrDistance;
    private CustomCoroutine<Vector2, AnimationCurve, float, float, bool> _sliding;

    /// <summary>
    /// The delay only applies when animating. Without an appearing curve the position snaps at
    /// once. The object is activated either way.
    /// </summary>
    public override void Enable(float delay)
    {
        if (_appearingCurve is null)
            _rectTransform.anchoredPosition = _appearedPosition;
        else
            _sliding.StartWithIEnumerator(Sliding(_appearedPosition, _appearingCurve, _appearingDuration, delay, false));

        gameObject.SetActive(true);
    }

    public override void Disable(float delay)
    {
        // Without a curve, the position snaps and deactivation happens at once. Otherwise both
        // wait until the slide ends.
        if (_disappearingCurve is null)
        {
            _rectTransform.anchoredPosition = _disappearedPosition;

            if (_disableWhenDisappear)
                gameObject.SetActive(false);
        }
        else
        {
            _sliding.StartWithIEnumerator(Sliding(_disappearedPosition, _disappearingCurve, _disappearingDuration, delay, _disableWhenDisappear));
        }
    }

    protected override void Initialize()
    {
        base.Initialize();

        // Throws if this object has no RectTransform, so it must sit on a UI element.
        _rectTransform = (RectTransform)transform;
        _defaultSqrDistance = (_appearedPosition - _disappearedPosition).sqrMagnitude;
    }

    private IEnumerator Sliding(Vector2 finalPosition, AnimationCurve curve, float duration, float delay, bool disableWhenFinish)
    {
        yield return new WaitForSeconds(delay);

        // Direction is picked from x alone, so each step moves only along x.
        Vector2 sign = _rectTransform.anchoredPosition.x > finalPosition.x ? Vector2.left : Vector2.right;
        float time = 0f;
        float progress;
        Vector2 targetPosition = _rectTransform.anchoredPosition;
        // Stops within 0.1 units of the target (squared 0.01), then the exact position is set.
        while ((targetPosition - finalPosition).sqrMagnitude > 0.01f)
        {
            yield return null;

            time += Time.deltaTime;
            progress = curve.Evaluate(time / duration);
            targetPosition += sign * _defaultSqrDistance * progress;
            _rectTransform.anchoredPosition = targetPosition;
        }

        _rectTransform.anchoredPosition = finalPosition;

        if (disableWhenFinish)
        {
            gameObject.SetActive(false);
        }
    }
}
