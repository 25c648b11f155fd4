/*
 * Exposes a helper's collected money, progress and change event.
 */
using UnityEngine.Events;

public interface IMoneyHelper
{
	event UnityAction CollectedAmountChanged;
	float CollectProgress { get; }
	int CollectedMoney { get; }
}
