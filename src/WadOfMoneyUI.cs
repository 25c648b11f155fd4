using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WadOfMoneyUI : MonoBehaviour
{
    [SerializeField] private AnimationSettings _moveAnimation;

    public bool IsPlaying { get; private set; } = false;

    private RectTransform _rect;

    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Disabling mid-flight stops the coroutine, so the flag is reset here or the pool would never
    /// reuse this element.
    /// </summary>
    private void OnDisable()
    {
        IsPlaying = false;
    }

    public Coroutine PlayPickAnimation(Vector3 from, Vector3 to)
    {
        gameObject.SetActive(true);
        return StartCoroutine(PickAnimation(from, to));
    }

    /// <summary>
    /// Positions the element at from as it is activated so it never shows a frame at its old
    /// spot; IsPlaying stays true for the whole flight.
    /// </summary>
    private IEnumerator PickAnimation(Vector3 from, Vector3 to)
    {
        IsPlaying = true;

        _rect.transform.position = from;

        float elapsedTime = 0.0f;
        
        // The final sampled progress is below 1, so the element is hidden near to without snapping
        // exactly onto it; a zero Duration skips the loop entirely.
        while (elapsedTime < _moveAnimation.Duration)
        {
            _rect.position = Vector3.Lerp(from, to, _moveAnimation.Curve.Evaluate(elapsedTime / _moveAnimation.Duration));
            elapsedTime += Time.deltaTime;

            yield return null;
        }

        _rect.gameObject.SetActive(false);

        IsPlaying = false;
    }
}
