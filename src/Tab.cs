using UnityEngine;
using UnityEngine.Events;

public class Tab : MonoBehaviour
{
	/// <summary>
	/// Raised with this tab so the controller can pick which tab becomes active.
	/// </summary>
	public UnityAction<Tab> ActivationRequest;

	[SerializeField]
	private TabButton _tabButton;

	public void SetActive()
	{
	}

	public void SetInactive()
	{
	}

	public void OnClicked()
	{
	}
}
