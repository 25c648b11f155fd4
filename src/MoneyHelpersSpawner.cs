/*
 * Creates money helpers under this object at a spawn point and hands each the shared patrol
 * points, money stack, stop point, wad pool, player and stand points. Awake gathers patrol points
 * from one parent's children; Start spawns the first batch, and each upgrade change spawns again
 * once no spawn is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class MoneyHelpersSpawner : MonoBehaviour
{
	[SerializeField]
	private MoneyHelper _helperPrefab;
	[SerializeField]
	private Transform _spawnPoint;
	[SerializeField]
	private StandPoints _standPoints;

	[Space]
	[SerializeField]
	private Transform _patrolPointsParent;

	[Space]
	[SerializeField]
	private MoneyStack _moneyStack;
	[SerializeField]
	private Transform _moneyStackStopPoint;

	[Space]
	[SerializeField]
	private WadOfMoneyPool _wadOfMoneyPool;

	[Space]
	[SerializeField]
	private UpgradableValue _moneyHelpersAmount;
	[Inject]
	private Player _player;

	/// <summary>
	/// Three helpers per upgrade level; a value of 2.7 truncates to 2, giving 6.
	/// </summary>
	private int TargetAmount => (int)_moneyHelpersAmount.Value * 3;

	private List<MoneyHelperPoint> _patrolPoints = new List<MoneyHelperPoint>();
	private List<MoneyHelper> _helpers = new List<MoneyHelper>();
	private bool _isSpawning;

	private void Awake()
	{
		foreach (var patrolPoint in _patrolPointsParent.GetComponentsInChildren<MoneyHelperPoint>())
		{
			_patrolPoints.Add(patrolPoint);
		}

		_moneyHelpersAmount.ValueChanged += OnMoneyHelpersAmountChanged;
	}

	private void OnMoneyHelpersAmountChanged()
	{
		StartCoroutine(ChangeHelpersAfterSpawning());
	}

	private IEnumerator ChangeHelpersAfterSpawning()
	{
		yield return new WaitWhile(() => _isSpawning);
		Spawn();
	}

	private void Start()
	{
		Spawn();
	}

	public void Spawn()
	{
		// Only the shortfall is spawned: with a target of 6 and 4 helpers, two are added; a
		// surplus gives a negative count, so none are added and none removed.
		int freeHelpers = TargetAmount - _helpers.Count;
		int freePoints = _patrolPoints.Count - _helpers.Count;

		_isSpawning = true;
		for (int i = 0; i < freeHelpers; i++)
		{
			SpawnHelper();

			if (freePoints <= 0)
				continue;

			freePoints--;
		}

		_isSpawning = false;
	}

	private MoneyHelper SpawnHelper()
	{
		MoneyHelper helper = Instantiate(_helperPrefab, _spawnPoint.position, _spawnPoint.rotation, this.transform);
		helper.Init(_patrolPoints, _moneyStack, _moneyStackStopPoint, _wadOfMoneyPool, _player, _standPoints);

		_helpers.Add(helper);

		return helper;
	}
}
