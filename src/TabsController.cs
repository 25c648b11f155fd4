/*
 * Keeps one tab of the serialized array active: while enabled it listens to every tab's activation
 * request and activates the requested index, deactivating the rest. The index survives disabling,
 * so re-enabling restores the last tab.
 */
using System;
using UnityEngine;

public class TabsController : MonoBehaviour
{
	[SerializeField]
	private Tab[] _tabs;

	private int _currentTabIndex;

	private void OnEnable()
	{
		foreach (Tab tab in _tabs)
			tab.ActivationRequest += TabActivateRequested;

		SetTabActive(_currentTabIndex);
	}

	private void OnDisable()
	{
		foreach (Tab tab in _tabs)
			tab.ActivationRequest -= TabActivateRequested;
	}

	private void TabActivateRequested(Tab tab)
	{
		// A tab that is not in the array gives index -1, which leaves every tab inactive.
		SetTabActive(Array.IndexOf(_tabs, tab));
	}

	private void SetTabActive(int index)
	{
		_currentTabIndex = index;

		for (int i = 0; i < _tabs.Length; i++)
		{
			if (i == index)
				_tabs[i].SetActive();
			else
				_tabs[i].SetInactive();
		}
	}
}
