/*
 * Swaps a button image between active and inactive sprites and forwards clicks through the Clicked
 * action, which does nothing when nobody has subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TabButton : MonoBehaviour
{
	public Action Clicked;

	[SerializeField]
	private Image _buttonImage;

	[SerializeField]
	private Sprite _activeSprite;

	[SerializeField]
	private Sprite _inactiveSprite;

	public void SetActive()
	{
		_buttonImage.sprite = _activeSprite;
	}

	public void SetInactive()
	{
		_buttonImage.sprite = _inactiveSprite;
	}

	public void OnClicked()
	{
		Clicked?.Invoke();
	}
}
