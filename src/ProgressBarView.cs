using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills an image over time and can punch its scale when the fill completes; fill and scale each
/// run on their own tweener.
/// </summary>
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

	/// <summary>
	/// With useEndPunch set, the bar punches by _completePunchStrength once it reaches the target.
	/// </summary>
	public void PrintProgress(float from, float to, float duration, bool useEndPunch = true)
	{
	}

	public void PrintProgress(float to)
	{
	}

	private void PlayPunch()
	{
	}

	public void Enable()
	{
	}

	public void Disable()
	{
	}
}
