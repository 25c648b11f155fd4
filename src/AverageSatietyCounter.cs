/*
 * Polls purchased enclosures every _countDelay seconds and keeps their average food level in
 * Satiety, raising OnSatietyChanged when it resets or changes.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class AverageSatietyCounter : MonoBehaviour
{
	public UnityAction OnSatietyChanged;

	[SerializeField]
	private float _countDelay;
	[Inject]
	private EnclosuresManager _enclosuresManager;

	public float Satiety { get; private set; }

	/// <summary>
	/// Builds a new array on each access, so UpdateSatiety reads the enclosure list several times
	/// per tick.
	/// </summary>
	private Enclosure[] Enclosures => _enclosuresManager.PurchasedEnclosures.ToArray();
	private int _purchasedEnclosuresCount;

	private void OnEnable()
	{
		StartCoroutine(CountSatiety());
	}

	private IEnumerator CountSatiety()
	{
		while (true)
		{
			UpdateSatiety();
			yield return new WaitForSeconds(_countDelay);
		}
	}

	private void UpdateSatiety()
	{
		// When more enclosures exist than at the last tick, satiety drops to 0 and the average is
		// taken next tick. This includes the first tick, where the stored count is 0.
		if(Enclosures.Length > _purchasedEnclosuresCount)
		{
			Satiety = 0;
			OnSatietyChanged?.Invoke();
		}
		else
		{
			// Example: enclosures at 0.5, 1 and 0 give 1.5 / 3 = 0.5. An empty list yields 0,
			// which avoids dividing by zero.
			float averageSatiety = Enclosures.Length == 0 ? 0 : Enclosures.Sum(x => x.FoodPercentage) / Enclosures.Length;
			if (averageSatiety != Satiety)
			{
				Satiety = averageSatiety;
				OnSatietyChanged?.Invoke();
			}
		}
		_purchasedEnclosuresCount = Enclosures.Length;
	}
}
