/*
 * Slides a UI panel between its shown and hidden anchored positions using DOTween-based animation
 * settings. Repeated calls to Enable or Disable do nothing while the state is already set. Each of
 * them completes the running tweens on the rect and cancels the opposite animation before playing
 * its own, then invokes the optional callback when it finishes.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class StackedFoodView : MonoBehaviour
{
    [SerializeField] private Vector2 _apperedPos;
    [SerializeField] private Vector2 _disapperedPos;
    [SerializeField] private AnimationSettings _appearSettings;
    [SerializeField] private AnimationSettings _disappearSettings;

    private RectTransform _rect;
    private bool _isEnabled;
    private bool _isFirstCall = true;

    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
        // Starts hidden, so the first Enable slides the panel in from the hidden position.
        _rect.anchoredPosition = _disapperedPos;
    }

    public void Enable(Action callback = null)
    {
        if (_isEnabled == false)
        {
            // Only the first call places the rect; later calls start from wherever the previous
            // tween left it.
            _rect.anchoredPosition = _isFirstCall ? _disapperedPos : _rect.anchoredPosition;
            
            // Completing the tweens that target the rect moves it to their end values before the
            // new animation starts.
            DOTween.Complete(_rect);
            _disappearSettings.Cancel(_rect);
            
            _appearSettings.Play(
                _rect,
                null,
                () => callback?.Invoke());

            _isFirstCall = false;
        }

        _isEnabled = true;
    }

    public void Disable(Action callback = null)
    {
        if (_isEnabled)
        {
            _rect.anchoredPosition = _isFirstCall ? _apperedPos : _rect.anchoredPosition;

            DOTween.Complete(_rect);
            _appearSettings.Cancel(_rect);
            
            _disappearSettings.Play(
                _rect,
                null,
                () => callback?.Invoke()
            );
        }

        _isEnabled = false;
    }
}
