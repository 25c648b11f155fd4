/*
 * Holds an upgrade count under a serialized key. Load sets the count without raising events, while
 * Upgrade increments it and raises Upgraded.
 */
using UnityEngine;
using UnityEngine.Events;

public class Upgradable : MonoBehaviour
{
	public UnityEvent Upgraded;

	[SerializeField]
	private string _key;

	public int UpgradeTimes { get; private set; }

	public string Key => _key;

	public void Load(int upgradeTimes)
	{
		UpgradeTimes = upgradeTimes;
	}

	public void Upgrade()
	{
		UpgradeTimes++;
		Upgraded?.Invoke();
	}
}
