using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class MoneyHelper : MonoBehaviour, IMoneyHelper
{
	public UnityAction CollectedAmountChanged;
	[SerializeField] private Transform _dropPoint;
	[SerializeField] private Vector2Int _wadMoneyDropAmount;
	[SerializeField] private float _collectSpeedModify;
	[SerializeField] private MoneyHelperCollectPresenter _collectPresenter;

	[SerializeField, Space] private UpgradableValue _upgradableCapacity;
	[SerializeField] private UpgradableValue _upgradableSpeed;
	private MoneyHelperAnimController _animatorController;

	private NavMeshAgent _agent;
	private List<MoneyHelperPoint> _patrolPoints;
	private Transform _dropMoneyPoint;
	private MoneyStack _moneyStack;

	private WadOfMoneyPool _wadOfMoneyPool;
	private Coroutine _patrolCoroutine;
	private Coroutine _dropCoroutine;
	private Coroutine _standCoroutine;

	private int _collectedMoney;
	private float _maxSpeedSqr;
	private float _defaultSpeed;
	private DG.Tweening.Tweener _speedChangeTweener;

	private MoneyHelperPoint _targetPoint;
	private StandPoints _standPoints;
	private StandPoint _standPoint;

	private bool _isCollecting;

	public bool IsFullyCollected => CollectProgress >= 1;
	/// <summary>
	/// Capacity must stay above zero. Zero would make this infinity or NaN.
	/// </summary>
	public float CollectProgress => (float)_collectedMoney / Capacity;
	/// <summary>
	/// The upgraded capacity is truncated to int. For example, additive 2 plus base 5 times factor
	/// 1.5 gives 9.
	/// </summary>
	private int Capacity => (int)(_upgradableCapacity.AdditiveModifier + _upgradableCapacity.BaseValue * _upgradableCapacity.Factor);
	/// <summary>
	/// The integer Random.Range excludes its max, so the Vector2Int (2,5) yields 2 to 4 wads.
	/// </summary>
	private int WadOfMoneysToDrop => Random.Range(_wadMoneyDropAmount.x, _wadMoneyDropAmount.y);
	public Transform DropPoint => _dropPoint;

	public Player Player { get; private set; }

	public void Init(List<MoneyHelperPoint> patrolPoints, MoneyStack moneyStack, Transform moneyDropPoint,WadOfMoneyPool wadOfMoneyPool, Player player, StandPoints standPoints)
	{
		Player = player;
		_standPoints = standPoints;
		_patrolPoints = patrolPoints;
		_moneyStack = moneyStack;
		_dropMoneyPoint = moneyDropPoint;
		_wadOfMoneyPool = wadOfMoneyPool;

		CommonState();
	}

	private void AdjustCurrentSpeed()
	{
		_speedChangeTweener?.Kill();
		// Factor minus one adds only the upgrade's gain. For example, base 2 with factor 1.5 adds
		// 1 to the default speed.
		_speedChangeTweener = DOTween.To(() => _agent.speed, x => _agent.speed = x,
			_defaultSpeed + _upgradableSpeed.AdditiveModifier + _upgradableSpeed.BaseValue * (_upgradableSpeed.Factor - 1), 0.5f);
	}

	public void CollectState()
	{
		_agent.isStopped = false;
		_animatorController.RunAnimate(true);

		// This halts patrol and dropping but does not free held patrol or stand points.
		StopAllCoroutines();
	}

	public void CommonState()
	{
		_agent.isStopped = false;
		_animatorController.RunAnimate(true);
		StopAllCoroutines();
		// The handle is not kept, so only StopAllCoroutines ends this loop.
		StartCoroutine(DropMoney());
		_patrolCoroutine = StartCoroutine(PatrolZoo());
	}

	private void Awake()
	{
		_agent = GetComponent<NavMeshAgent>();
		// The agent only plans the path. Update copies nextPosition onto the transform, and
		// braking is off so arrival speed stays up.
		_agent.autoBraking = false;
		_agent.updatePosition = false;
		_defaultSpeed = _agent.speed;
		// This holds the plain starting speed, not a squared value. WalkToPoint compares squared
		// desired velocity against it.
		_maxSpeedSqr = _agent.speed;

		_animatorController = GetComponentInChildren<MoneyHelperAnimController>();

		_upgradableSpeed.Init(SaveNamesConstants.MoneyCollectorMovementSpeedUpgradeLevel, AdjustCurrentSpeed);
		_upgradableCapacity.Init(SaveNamesConstants.MoneyCollectorCapacityUpgradeLevel, null);
	}

	public void Collect(WadOfMoney money)
	{
		_wadOfMoneyPool.DeactivateWadOfMoney(money);
		_collectedMoney++;
		CollectedAmountChanged?.Invoke();

		if (_collectPresenter)
			_collectPresenter.UpdateValue(_collectedMoney, Capacity);
	}

	private void ChangeSpeed(float newSpeed)
	{
		if (_speedChangeTweener != null)
			_speedChangeTweener.Kill();

		// Target speed is a fraction of the starting speed. Callers pass 1 or 0.75.
		_speedChangeTweener = DOTween.To(val => _agent.speed = val, _agent.speed, _maxSpeedSqr * newSpeed, 0.5f);
	}

	private void DropCollectedMoney()
	{
		// The drop size is capped by the counter. The loop also stops early if the stack runs out,
		// and the counter drops only for wads actually taken.
		int wadsToDrop = Mathf.Min(WadOfMoneysToDrop, _collectedMoney);

		for (int i = 0; i < wadsToDrop; i++)
		{
			var obj = _moneyStack.TakeWad();
			if (obj == null)
				break;
			_collectedMoney--;
			obj.transform.parent = null;
			obj.transform.position = Vector3.up + Extensions.RandomCoordsAround(_dropMoneyPoint.transform.position, 3f);
		}
		CollectedAmountChanged?.Invoke();

		if (_collectPresenter)
			_collectPresenter.UpdateValue(_collectedMoney, Capacity);
	}

	private IEnumerator DropMoney()
	{
		while (gameObject.activeInHierarchy)
		{
			if (_collectedMoney > 0)
				DropCollectedMoney();

			yield return new WaitForSeconds(1.5f);
		}
	}

	[ContextMenu("Patrol")]
	public void Patrol()
	{
		_dropCoroutine = StartCoroutine(DropMoney());
		_patrolCoroutine = StartCoroutine(PatrolZoo());
	}

	private IEnumerator PatrolZoo()
	{
		while (gameObject.activeInHierarchy)
		{
			// This takes the first free point in list order and walks there, then frees it again.
			// Nothing here marks the point occupied.
			_targetPoint = _patrolPoints.Find(point => !point.Occupied);
			if (_targetPoint)
			{
				yield return StartCoroutine(WalkToPoint(_targetPoint.GetClientTrans()));
				_targetPoint.Free();
				_targetPoint = null;
			}

			_standPoint = _standPoints.TryGetPoint();
			if (_standPoint)
			{
				yield return StartCoroutine(WalkToPoint(_standPoint.GetClientTrans(), true));
				_standPoint.Occupy(this);
				_animatorController.RunAnimate(false);
				// Patrol ends once a stand is held, and the helper stays idle until CommonState
				// restarts it.
				yield break;
			}

			yield return null;
		}
	}

	private void StopStandCoroutine()
	{
		_standCoroutine = null;
	}

	private void FreeStandPoint()
	{
		if (_standPoint)
		{
			_standPoint.Free();
			_standPoint = null;
		}
	}

	private void FreeTargetPoint()
	{
		if (_targetPoint)
		{
			_targetPoint.Free();
			_targetPoint = null;
		}
	}

	private IEnumerator WalkToPoint(Transform point, bool rotate = false)
	{
		var helperFollowSphere = transform.GetComponentInChildren<HelperFollowSphere>();
		var dir = point.position - transform.position;
		// Targets within about 0.22 units are treated as reached, with no path set.
		if (dir.sqrMagnitude <= 0.05f)
			yield break;
		helperFollowSphere.SetFollowTarget(null);
		_agent.ResetPath();
		_agent.isStopped = false;
		_agent.SetDestination(new Vector3(point.position.x, _agent.nextPosition.y, point.position.z)); //I not set position directly to avoid rubberbanding
		// Snapping the simulated position to the transform before moving keeps the agent from
		// jumping.
		_agent.nextPosition = transform.position;
		_animatorController.RunAnimate(true);

		// remainingDistance can read zero before the path is computed, which would end the loop at
		// once.
		while (_agent.remainingDistance > _agent.stoppingDistance + 0.1f)
		{
			helperFollowSphere.SetFollowTarget(point);
			if (_agent.desiredVelocity.sqrMagnitude > _maxSpeedSqr)
				ChangeSpeed(1f);
			else
				ChangeSpeed(0.75f);

			//Rotation has to be done manually for some reason
			var dir2 = _agent.nextPosition - transform.position;
			if (dir2.sqrMagnitude > 0)
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir2), 0.05f);
			yield return null;
		}

		if (rotate)
		{
			yield return StartCoroutine(Extensions.RotateToObject(point, transform));

			// Setting the destination to the current spot halts the agent after it finishes
			// turning.
			_agent.destination = transform.position;
		}
	}

	private void Update()
	{
		transform.position = _agent.nextPosition;
	}
}
