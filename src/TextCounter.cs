/*
 * Counts a UI Text from one number to another with a tween. While it counts, the text is tinted
 * with an add or subtract color, and the original color comes back when the tween completes. The
 * short overloads start from the last printed value, so successive calls continue from whatever
 * the display currently shows. Subclasses can set text directly through the protected helpers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextCounter : MonoBehaviour
{
	[SerializeField]
	protected Text textField;

	[SerializeField]
	protected Color addColor;

	[SerializeField]
	protected Color substractColor;

	[SerializeField]
	protected float counterDuration = 1f;

	protected Tweener tweener;

	protected Color defaultColor;

	protected float lastPrintedValue;

	protected virtual void Awake()
	{
		defaultColor = textField.color;
	}

	public void PrintCounter(int value, string postfix = "", string prefix = "", bool useColor = true)
	{
		// Integers count with zero decimals.
		PrintCounter(lastPrintedValue, value, counterDuration, postfix, prefix, useColor, false, 0);
	}

	public void PrintCounter(float value, string postfix = "", string prefix = "", bool useColor = true, int decimals = 1)
	{
		PrintCounter(lastPrintedValue, value, counterDuration, postfix, prefix, useColor, false, decimals);
	}

	public void PrintCounter(float from, float value, float duration, string postfix = "", string prefix = "", bool useColor = true, bool clearOnComplete = false, int decimals = 1)
	{
		// A call aiming at the same end value as the stored tween is ignored, so repeated
		// identical updates don't restart the count. Calls with clearOnComplete always restart it.
		if (tweener is TweenerCore<float> last && last.endValue == value && clearOnComplete == false)
			return;

		tweener?.Kill();

		if (useColor && value != from)
			textField.color = value > from ? addColor : substractColor;

		tweener = DOTween.To(() => from, x =>
			{
				lastPrintedValue = x;
				textField.text = prefix + x.ToString("F" + decimals) + postfix;
			}, value, duration)
			.OnComplete(() =>
			{
				textField.color = defaultColor;

				if (clearOnComplete)
					ClearField();
			});
	}

	public void ClearField()
	{
		textField.text = string.Empty;
	}

	protected void SetTextInternal(Color color, float value)
	{
		tweener?.Kill();
		tweener = null;
		textField.color = color;
		lastPrintedValue = value;
		textField.text = value.ToString();
	}

	protected void PrintText(string text)
	{
		textField.text = text;
	}
}
