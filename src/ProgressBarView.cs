/*
 * Animates an Image's fill amount along a custom ease curve, optionally punches the object's scale
 * when the fill finishes, and plays appear or disappear animations when shown or hidden. Both fill
 * calls kill the running fill tween first, so only one tween drives the image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarView : MonoBehaviour
{
	[SerializeField]
	private Image _image;

	[SerializeField]
	private AnimationCurve _ease;

	[SerializeField]
	private AnimationSettings _appearSettings;

	[SerializeField]
	private AnimationSettings _disappearSettings;

	[SerializeField]
	private float _completePunchStrength;

	[SerializeField]
	private float _punchDuration;

	private Tweener _fillTweener;

	private Tweener _scaleTweener;

	public void PrintProgress(float from, float to, float duration, bool useEndPunch = true)
	{
		_fillTweener?.Kill();
		_image.fillAmount = from;
		_fillTweener = _image.DOFillAmount(to, duration).SetEase(_ease);

		if (useEndPunch)
			_fillTweener.OnComplete(PlayPunch);
	}

	public void PrintProgress(float to)
	{
		_fillTweener?.Kill();
		_image.fillAmount = to;
	}

	private void PlayPunch()
	{
		// Completing the previous punch first ends it at its resting scale, so a new punch never
		// starts from a mid-punch scale.
		_scaleTweener?.Complete();
		_scaleTweener = transform.DOPunchScale(Vector3.one * _completePunchStrength, _punchDuration);
	}

	public void Enable()
	{
		gameObject.SetActive(true);
		_appearSettings.Play((RectTransform)transform, null, null);
	}

	public void Disable()
	{
		_disappearSettings.Play((RectTransform)transform, null, () => gameObject.SetActive(false));
	}
}
