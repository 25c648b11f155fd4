using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates a number into a text field, tinting it by whether the value went up or down.
/// </summary>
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

	/// <summary>
	/// Start point for the next animated count, so a new value counts on from the last one shown.
	/// </summary>
	protected float lastPrintedValue;

	protected virtual void Awake()
	{
	}

	public void PrintCounter(int value, string postfix = "", string prefix = "", bool useColor = true)
	{
	}

	public void PrintCounter(float value, string postfix = "", string prefix = "", bool useColor = true, int decimals = 1)
	{
	}

	/// <summary>
	/// Counts from "from" to value over duration; with clearOnComplete the field is emptied when
	/// the count ends.
	/// </summary>
	public void PrintCounter(float from, float value, float duration, string postfix = "", string prefix = "", bool useColor = true, bool clearOnComplete = false, int decimals = 1)
	{
	}

	public void ClearField()
	{
	}
}
