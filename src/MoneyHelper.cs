/*
 * Drives a navmesh helper that walks to patrol points holding money, carries collected wads as
 * hidden objects, and unloads a random batch of them onto the money stack every 1.5 seconds. Init
 * supplies the points, stack and pool that the loops read, then calls CommonState, which restarts
 * the drop loop and the patrol loop. Collect and DropCollectedMoney share the wad stack and the
 * counter, and both raise CollectedAmountChanged so listeners can update. The agent only plans the
 * path: Update copies its simulated position onto the transform, and WalkToPoint turns the body by
 * hand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class MoneyHelper : MonoBehaviour, IMoneyHelper
{
	public event UnityAction CollectedAmountChanged;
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
	private Stack<WadOfMoney> _collectedWads = new Stack<WadOfMoney>();
	private float _maxSpeedSqr;
	private float _defaultSpeed;
	private Tweener _speedChangeTweener;

	private MoneyHelperPoint _targetPoint;
	private StandPoints _standPoints;
	private StandPoint _standPoint;

	private bool _isCollecting;

	public bool IsFullyCollected => CollectProgress >= 1;
	/// <summary>
	/// Float division, so 3 wads with Capacity 10 gives 0.3, and reaching 10 makes IsFullyCollected
	/// true.
	/// </summary>
	public float CollectProgress => (float)_collectedMoney / Capacity;
	/// <summary>
	/// Adds only the upgrade's gain over its base to the agent's starting speed: default 3.5,
	/// additive 0, base 2 and factor 1.5 give 3.5 + 0 + 2 * 0.5 = 4.5.
	/// </summary>
	private float UpgradedSpeed => _defaultSpeed + _upgradableSpeed.AdditiveModifier + _upgradableSpeed.BaseValue * (_upgradableSpeed.Factor - 1);
	/// <summary>
	/// Truncates toward zero after scaling: additive 1, base 5 and factor 1.5 give (int)8.5 = 8.
	/// </summary>
	public int Capacity => (int)(_upgradableCapacity.AdditiveModifier + _upgradableCapacity.BaseValue * _upgradableCapacity.Factor);
	/// <summary>
	/// Unity's integer Random.Range excludes the upper bound, so (2, 5) yields 2, 3 or 4.
	/// </summary>
	private int WadOfMoneysToDrop => Random.Range(_wadMoneyDropAmount.x, _wadMoneyDropAmount.y);
	public Transform DropPoint => _dropPoint;
	public int CollectedMoney => _collectedMoney;

	public Player Player { get; private set; }

	public void Init(List<MoneyHelperPoint> patrolPoints, MoneyStack moneyStack, Transform moneyDropPoint,WadOfMoneyPool wadOfMoneyPool, Player player, StandPoints standPoints)
	{
		Player = player;
		_standPoints = standPoints;
		_patrolPoints = patrolPoints;
		_moneyStack = moneyStack;
		_dropMoneyPoint = moneyDropPoint;
		_wadOfMoneyPool = wadOfMoneyPool;

		// The presenter is optional, and a missing one is skipped.
		if (_collectPresenter)
			_collectPresenter.Init(this, player);
		CommonState();
	}

	private void AdjustCurrentSpeed()
	{
		// Runs on each upgrade change. Killing the previous tween first keeps two tweens from
		// writing agent.speed at once.
		_speedChangeTweener?.Kill();
		_speedChangeTweener = DOTween.To(() => _agent.speed, x => _agent.speed = x,
			UpgradedSpeed, 0.5f);
	}

	public void CollectState()
	{
		_agent.isStopped = false;
		_animatorController.SetSpeed(1f);

		// Stops every coroutine on this behaviour, including the drop loop, the patrol loop and
		// any walk in progress. They stay stopped until CommonState or Patrol starts them again.
		StopAllCoroutines();
	}

	public void CommonState()
	{
		_agent.isStopped = false;
		_animatorController.SetSpeed(1f);
		// Stopping first keeps the restarted loops from running twice. The stand point is released
		// because the interrupted patrol may have held one.
		StopAllCoroutines();
		FreeStandPoint();
		StartCoroutine(DropMoney());
		_patrolCoroutine = StartCoroutine(PatrolZoo());
	}

	private void Awake()
	{
		_agent = GetComponent<NavMeshAgent>();
		// With autoBraking off, the agent keeps its speed into each point. With updatePosition
		// off, Update moves the transform from nextPosition instead.
		_agent.autoBraking = false;
		_agent.updatePosition = false;
		_defaultSpeed = _agent.speed;
		_maxSpeedSqr = _agent.speed;

		_animatorController = GetComponentInChildren<MoneyHelperAnimController>();

		// Subscribing here makes speed upgrades retune the agent even mid-walk.
		_upgradableSpeed.ValueChanged += AdjustCurrentSpeed;
	}

	public void Collect(WadOfMoney money)
	{
		// The wad is hidden and kept, not returned to the pool, so DropCollectedMoney can
		// reactivate the same object later.
		money.Disable();
		money.gameObject.SetActive(false);
		_collectedWads.Push(money);
		_collectedMoney++;
		CollectedAmountChanged?.Invoke();
	}

	private void ChangeSpeed(float speedFactor)
	{
		if (_speedChangeTweener != null)
			_speedChangeTweener.Kill();

		// Target speed is a fraction of the upgraded speed. Callers pass 1 or 0.75.
		_speedChangeTweener = DOTween.To(val => _agent.speed = val, _agent.speed, UpgradedSpeed * speedFactor, 0.5f);
	}

	private void DropCollectedMoney()
	{
		// The drop size is capped by the counter; each carried wad goes onto the money stack,
		// where the player takes it.
		int wadsToDrop = Mathf.Min(WadOfMoneysToDrop, _collectedMoney);

		// For example, if the range gives 4 while 2 wads are carried, only 2 are popped, newest
		// first, and the counter ends at 0.
		for (int i = 0; i < wadsToDrop; i++)
		{
			var obj = _collectedWads.Pop();
			_collectedMoney--;
			obj.gameObject.SetActive(true);
			_moneyStack.Add(obj);
		}
		CollectedAmountChanged?.Invoke();
	}

	private IEnumerator DropMoney()
	{
		// Ends once the object is inactive in the hierarchy. Until then it unloads whenever money
		// is carried.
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
			// This takes the first point with money in list order and walks there, then frees it
			// again. Nothing here marks the point occupied.
			_targetPoint = _patrolPoints.Find(point => !point.IsFree);
			if (_targetPoint)
			{
				// Releasing the stand before walking lets it be taken from the stand pool again.
				FreeStandPoint();
				yield return StartCoroutine(WalkToPoint(_targetPoint.transform));
				_targetPoint.Free();
				_targetPoint = null;
			}
			else if (_standPoint == null && (_standPoint = _standPoints.GetFreePoint()) != null)
			{
				// Reached only when no point has money and a free stand was found. If none is
				// free, the loop yields and retries next frame.
				_standPoint.Take();
				yield return StartCoroutine(WalkToPoint(_standPoint.Point, true));
				_animatorController.SetSpeed(0f);
				// The helper stays idle at its stand until money lands on a point again.
				yield return new WaitUntil(() => _patrolPoints.Exists(point => !point.IsFree));
			}

			// Yielding a frame keeps the loop from spinning when there is neither a target nor a
			// stand.
			yield return null;
		}
	}

	private void StopStandCoroutine()
	{
		_standCoroutine = null;
	}

	private void FreeStandPoint()
	{
		if (_standPoint != null)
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
		// Within about 0.22 units (0.05 squared), the walk ends at once without touching the
		// agent.
		if (dir.sqrMagnitude <= 0.05f)
			yield break;
		helperFollowSphere.SetFollowTarget(null);
		_agent.ResetPath();
		_agent.isStopped = false;
		_agent.SetDestination(new Vector3(point.position.x, _agent.nextPosition.y, point.position.z)); //I not set position directly to avoid rubberbanding
		// Re-syncing nextPosition to the transform makes the agent simulate from where the body
		// actually stands.
		_agent.nextPosition = transform.position;
		_animatorController.SetSpeed(1f);

		// Loops until the path is computed and the remaining distance is within stopping distance
		// plus 0.1. The follow target is reapplied every frame.
		while (_agent.pathPending || _agent.remainingDistance > _agent.stoppingDistance + 0.1f)
		{
			helperFollowSphere.SetFollowTarget(point);
			// The speed tween restarts each frame: it aims for full upgraded speed when desired
			// velocity's squared length exceeds the stored value, and for 75 percent otherwise.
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

			// After the body faces the point, the destination is set to the current position so
			// the agent holds still at the stand.
			_agent.destination = transform.position;
		}
	}

	private void Update()
	{
		// The transform follows the agent's simulated position each frame, because updatePosition
		// is off.
		transform.position = _agent.nextPosition;
	}
}
