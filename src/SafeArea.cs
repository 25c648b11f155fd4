/*
 * Fits the RectTransform's anchors to the screen's safe area once, on Awake.
 */
using UnityEngine;

public class SafeArea : MonoBehaviour
{
	private RectTransform _rectTransform;

	private void Awake()
	{
		_rectTransform = (RectTransform)transform;
		UpdateSafeArea();
	}

	private void UpdateSafeArea()
	{
		Rect safeArea = Screen.safeArea;
		// For example, a safe area with xMin 100 on a 1000-pixel-wide screen gives anchorMin.x
		// 0.1.
		_rectTransform.anchorMin = new Vector2(safeArea.xMin / Screen.width, safeArea.yMin / Screen.height);
		_rectTransform.anchorMax = new Vector2(safeArea.xMax / Screen.width, safeArea.yMax / Screen.height);
	}
}
