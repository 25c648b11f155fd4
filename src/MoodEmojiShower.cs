/*
 * Drives a visitor's mood emoji: the Spine animation is frozen on wake and hidden on each enable
 * or disable, then after a random delay it shows the current mood's icon, plays the visible
 * animation and scales up. Init must supply the mood controller before that delay ends.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

public class MoodEmojiShower : MonoBehaviour
{
    [SerializeField] private SkeletonAnimation _animation;
    [SerializeField] private SpriteRenderer _moodIcon;
    [SerializeField] private Vector2Int _showDelay;
    [SerializeField] private float _showDuration;
    
    private MoodController _moodController;

    public void Init(MoodController moodController)
    {
        _moodController = moodController;
    }

    private void Awake()
    {
        _animation.AnimationState.TimeScale = 0f;
    }

    /// <summary>
    /// Hides the emoji and clears the animation on each enable, so a reused visitor starts blank,
    /// then shows it after a random delay.
    /// </summary>
    private void OnEnable()
    {
        _animation.gameObject.SetActive(false);
        _animation.AnimationName = null;

        StartCoroutine(ShowDelayed());
    }

    private void OnDisable()
    {
        _animation.gameObject.SetActive(false);
        _animation.AnimationName = null;

        StopAllCoroutines();
    }

    private IEnumerator ShowDelayed()
    {
        // The integer Range excludes its top value, so a delay of (2, 5) waits 2, 3 or 4 whole
        // seconds.
        yield return new WaitForSeconds(Random.Range(_showDelay.x, _showDelay.y));
        Show();
    }

    public void Show()
    {
        _moodIcon.sprite = _moodController.CurrentMood.Icon;

        _animation.gameObject.SetActive(true);
        
        _animation.AnimationName = "visible";
        // Unfreezes the animation that Awake stopped.
        _animation.AnimationState.TimeScale = 1f;

        transform.DOScale(Vector3.one, _showDuration)
            .SetEase(Ease.InExpo);
    }

    public void Hide()
    {
        _animation.gameObject.SetActive(false);
    }

    public void Idle()
    {
        // Tilts by a whole-number angle from -30 to 29 degrees.
        transform.localEulerAngles = transform.localEulerAngles.SetZ(Random.Range(-30, 30));
    }
}
