using System.Collections.Generic;
using UnityEngine;

public class MoneyHelperPoint : MonoBehaviour
{
	[SerializeField]
	private int _backs;

	/// <summary>
	/// Each back is worth 20, so 3 backs give 60.
	/// </summary>
	public int MoneyAmount => _backs * 20;
	/// <summary>
	/// False once a wad lands here, until a helper that came for it frees the point.
	/// </summary>
	public bool IsFree { get; private set; } = true;
	public int Backs => _backs;
    
	private List<WadOfMoney> _monies;
    
	private void OnTriggerEnter(Collider other)
	{
		WadOfMoney money = other.transform.GetComponent<WadOfMoney>();
		if (money == null)
			return;

        OnMoneyPicked(money);
	}

	private void OnMoneyPicked(WadOfMoney money)
	{
		// Any collider carrying a WadOfMoney marks the point as taken; other colliders are
		// ignored.
		IsFree = false;
	}

	public void Take()
	{
		IsFree = false;
	}
    
	public void Free()
	{
		IsFree = true;
	    // Freeing also clears the backs, so MoneyAmount drops to 0.
	    _backs = 0;
	}
}
