using UnityEngine;

/// <summary>
/// Keeps exactly one of the listed tabs active, tracked by _currentTabIndex.
/// </summary>
public class TabsController : MonoBehaviour
{
	[SerializeField]
	private Tab[] _tabs;

	private int _currentTabIndex;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Maps the requesting tab to its index in _tabs.
	/// </summary>
	private void TabActivateRequested(Tab tab)
	{
	}

	private void SetTabActive(int index)
	{
	}
}
