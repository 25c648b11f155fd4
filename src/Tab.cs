/*
 * A tab page that shows or hides its GameObject together with its button's sprite, and on click
 * asks its subscribers to activate it.
 */
using UnityEngine;
using UnityEngine.Events;

public class Tab : MonoBehaviour
{
	public UnityAction<Tab> ActivationRequest;

	[SerializeField]
	private TabButton _tabButton;

	public void SetActive()
	{
		gameObject.SetActive(true);
		_tabButton.SetActive();
	}

	public void SetInactive()
	{
		gameObject.SetActive(false);
		_tabButton.SetInactive();
	}

	public void OnClicked()
	{
		ActivationRequest?.Invoke(this);
	}
}
