using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A tween's timing and shape; Play moves a rect to Position with them.
/// </summary>
[Serializable]
public class AnimationSettings
{
    public float Duration;
    public float StartDelay;
    public AnimationCurve Curve;
    public float Multiplier = 1f;
    public Ease EaseType = Ease.OutQuad;
    public Vector2 Position;

    public void Play(RectTransform rect, TweenCallback onStart, Action onComplete)
    {
        DOTween.To(() => (Vector3)rect.anchoredPosition, value => rect.anchoredPosition = value, Position, Duration)
            .SetTarget(rect).SetEase(EaseType).SetDelay(StartDelay)
            .OnStart(onStart).OnComplete(() => onComplete?.Invoke());
    }

    public void Cancel(RectTransform rect) => rect.DOKill();
}
