/*
 * Drives a helper's Animator: a bool toggles collecting and a float sets speed.
 */
using UnityEngine;

public class MoneyHelperAnimController : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;
	/// <summary>
	/// Parameter names are hashed once so each call sets them by id.
	/// </summary>
	private int _collectiongHash = Animator.StringToHash("Collect");
	private int _speedHash = Animator.StringToHash("Speed");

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
		_animator.SetFloat(_speedHash, speed);
	}
}
