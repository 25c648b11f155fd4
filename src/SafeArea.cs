using UnityEngine;

/// <summary>
/// Resizes its RectTransform to the device screen's safe area.
/// </summary>
public class SafeArea : MonoBehaviour
{
	private RectTransform _rectTransform;

	/// <summary>
	/// The RectTransform is cached here, before the safe area is applied.
	/// </summary>
	private void Awake()
	{
	}

	private void UpdateSafeArea()
	{
	}
}
