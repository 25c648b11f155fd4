/*
 * Switches an enclosure between its closed and unlocked models, shows one level model at a time,
 * and plays the unlock sequence as a coroutine. Awake caches the three renderers the sequence
 * fades and reshades, so the other methods expect Awake to have run first.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class EnclosureModel : MonoBehaviour
{
    [SerializeField] private GameObject _unlockedModel, _closedModel, _viewStand;
    [SerializeField] private ParticleSystem _poofEffect;
    [SerializeField][Space] private Shader _defaultShader;
    [SerializeField] private Shader _fadeShader;
    [SerializeField][Space] private AnimationSettings _closedPlatformDisappear;
    [SerializeField] private AnimationSettings _platformAppear;
    [SerializeField] private float _endHeight;
    [SerializeField] private float _startHeight;
    [SerializeField][Range(0, 1f)] private float _unclockFadeDuration;
    [SerializeField][Range(0, 1f)] private float _lockFadeDuration;
    [SerializeField][Space] private PunchAnimationSettings _endPunchSettings;
    [SerializeField] private GameObject[] _levelModels;

    private Renderer _closedModelRenderer;
    private Renderer _unlockedModelRenderer;
    private Renderer _viewStandRenderer;

    private void Awake()
    {
        // Accessing .material below gives each renderer its own material instance, so the shader
        // swaps in this class do not change other objects sharing the asset.
        _closedModelRenderer = _closedModel.GetComponent<Renderer>();
        _unlockedModelRenderer = _unlockedModel.GetComponent<Renderer>();
        _viewStandRenderer = _viewStand.GetComponent<Renderer>();

        _closedModelRenderer.material.shader = _defaultShader;
        _unlockedModelRenderer.material.shader = _defaultShader;
    }

    public void SetLocked()
    {
        _closedModel.SetActive(true);
        _unlockedModel.SetActive(false);
    }

    public void SetUnlocked()
    {
        _closedModel.SetActive(false);
        _unlockedModel.SetActive(true);
    }

    public void UpdateLevel(int level)
    {
        // Levels are 1-based: level 2 activates only index 1 and hides the rest, while level 0 or
        // a level past the array hides every model.
        for (int i = 0; i < _levelModels.Length; i++)
            _levelModels[i].SetActive(i == level - 1);
    }

    public void AdjustBuyAnimation()
    {
        // Forces the closed state first, so the sequence always starts with the closed model shown
        // and the unlocked one hidden.
        SetLocked();
        SetUnlockedAnimated();
    }

    /// <summary>
    /// Returns the Coroutine so a caller can yield until the sequence has started the final punch;
    /// the punch tween itself is not awaited.
    /// </summary>
    [ContextMenu("TestClosedClick")]
    public Coroutine SetUnlockedAnimated() => StartCoroutine(UnlockAnimation());
    private IEnumerator UnlockAnimation()
    {
        float timer = 0;
        Material[] closedModelMaterials = _closedModelRenderer.materials;

        // Y is set absolutely to the curve value times Multiplier, not offset from where the model
        // stood. The last frame can push progress past 1, so the line after the loop snaps Y to
        // the curve's value at 1.
        while (timer < _closedPlatformDisappear.Duration)
        {
            timer += Time.deltaTime;
            float progress = timer / _closedPlatformDisappear.Duration;
            float fadeValue = _closedPlatformDisappear.Curve.Evaluate(progress);

            foreach (var material in closedModelMaterials)
                material.Fade(fadeValue);

            _closedModel.transform.position =
                _closedModel.transform.position.WithY(
                    _closedPlatformDisappear.Curve.Evaluate(progress) * _closedPlatformDisappear.Multiplier);

            yield return null;
        }

        _closedModel.transform.position =
            _closedModel.transform.position.WithY(
                _closedPlatformDisappear.Curve.Evaluate(1) * _closedPlatformDisappear.Multiplier);
        _closedModel.SetActive(false);

        // Calling Stop before Play restarts the effect from its beginning if it is still running.
        _poofEffect.Stop();
        _poofEffect.Play();

        timer = 0;

        _unlockedModelRenderer.material.shader = _fadeShader;
        _viewStandRenderer.material.shader = _fadeShader;
        _unlockedModel.SetActive(true);

        // Fade goes from 0 to about a third as progress reaches 1; Mathf.Lerp clamps, so an
        // overshooting last frame still stops at _endHeight.
        while (timer < 0.95f)
        {
            timer += Time.deltaTime;
            float progress = timer / 0.95f;

            _unlockedModelRenderer.material.Fade(progress / 3f);
            _viewStandRenderer.material.Fade(progress / 3f);

            _unlockedModel.transform.position =
                _unlockedModel.transform.position.WithY(
                    Mathf.Lerp(_startHeight, _endHeight, progress));

            yield return null;
        }
        _unlockedModelRenderer.material.shader = _defaultShader;
        _viewStandRenderer.material.shader = _defaultShader;

        // Called with this, the same id the punch tween is tagged with below.
        _unlockedModel.StopDOTween(this);
        VibrationController.PlayMedium();

        _unlockedModel.transform
            .DOPunchScale(_endPunchSettings.Punch, _endPunchSettings.Duration, _endPunchSettings.Vibrato, _endPunchSettings.Elasticity)
            .SetId(this);
    }
}
