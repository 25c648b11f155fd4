using UnityEngine;

public class MoneyHelperAnimController : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;
	/// <summary>
	/// The hash is never assigned here, so it stays 0 unless set elsewhere.
	/// </summary>
	private int _collectiongHash;
	private int _speedHash;

	public void Collect()
	{
		_animator.SetBool(_collectiongHash, true);
	}

	public void StopCollect()
	{
		_animator.SetBool(_collectiongHash, false);

		if (gameObject.activeInHierarchy)
			_animator.SetBool(_collectiongHash, false);
	}
	
	public void SetSpeed(float speed)
	{
	}
}
