/*
 * A NavMesh-driven helper that feeds enclosures and carries money at the same time. Each frame
 * Update claims a free target from the distributor and pulls food into its stacker from the
 * nearest idle container of the enclosure's food type. Once the pickup delay has run out it starts
 * the enclosure's throwing, and it releases the target when the enclosure is sated or the food is
 * gone. In parallel, Collect stacks wads on the picker until Capacity is reached, and CollectMoney
 * then hands them one by one to the shared money stack. Update and the coroutines read fields that
 * only Init sets. Exit sets IsLeave so the patrol and collect loops stop rescheduling, then raises
 * Exited at the leave point.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class SuperHelper : MonoBehaviour, IFoodHelper, IMoneyHelper
{
    public Player Player { get; private set; }
    public bool IsLeave { get; private set; }
    public UnityEvent Exited;
    public Transform DropPoint => _dropPoint;
    /// <summary>
    /// True once the picker's stack holds Capacity wads; Collect ignores any wad after that.
    /// </summary>
    public bool IsFullyCollected => CollectedMoney >= Capacity;
    /// <summary>
    /// Fraction of capacity filled, clamped to 0..1; for example 3 wads with Capacity 12 gives
    /// 0.25.
    /// </summary>
    public float CollectProgress => Mathf.Clamp((float)CollectedMoney / Capacity, 0, 1.0f);
    public event UnityAction CollectedAmountChanged;

    [Header("Settings")]
    [SerializeField] private Animator _animator;
    /// <summary>
    /// Update releases the current target once its enclosure's Satiety reaches this value.
    /// </summary>
    [SerializeField] private float _maxSatietyServe;
    /// <summary>
    /// Countdown in seconds that Update decrements; enclosure throwing only starts once it is at or
    /// below zero, and PatrolZoo resets it to 0.4.
    /// </summary>
    [SerializeField] private float _getFoodDelay;
    [SerializeField] private float _delayAfterFoodRecieve;
    [SerializeField] private float _delayAfterFoodDrop;
    [SerializeField] private PlayerFoodStacker _foodStacker;
    [SerializeField] private FoodThrower _foodThrower;
    [Header("Money settings")]
    [SerializeField] private Transform _dropPoint;
    [SerializeField] private Vector2Int _wadMoneyDropAmount;
    [SerializeField] private float _collectSpeedModify;
    [SerializeField] private float _dropMoneyDelay;
    [SerializeField] private SuperHelperCollectPresenter _collectPresenter;
    [SerializeField] private SuperHelperMoneyPicker _moneyPicker;
    [Space(30)]
    [SerializeField] private UpgradableValue _upgradableMoneyCapacity;
    [SerializeField] private UpgradableValue _upgradableSpeed;
    [SerializeField] private float _speed;

    private VisiterAnimatorController _animatorController;
    private NavMeshAgent _agent;
    private Coroutine _patrolCoroutine;
    private Coroutine _dropCoroutine;
    private Coroutine _standCoroutine;
    /// <summary>
    /// Squared Awake-time agent speed, used in Update to turn velocity into an animator layer
    /// weight.
    /// </summary>
    private float _maxSpeedSqr;
    /// <summary>
    /// Agent speed at Awake; WalkToPoint restores it and Update lerps from it.
    /// </summary>
    private float _defaultSpeed;
    /// <summary>
    /// The running speed tween; non-null means a change is still in flight, because completion sets
    /// it back to null.
    /// </summary>
    private Tweener _speedChangeTweener;
    private StandPoints _standPoints;
    private StandPoint _standPoint;
    private Transform _leavePoint;
    private FoodHelperTargetsDistributor _targetsDistributor;
    private FoodContainer[] _foodContainers;
    private FoodHelperTarget _target;
    private FoodContainer _takeContainer;
    private Enclosure _targetEnclosure;
    private int _amountToServe;
    private List<MoneyHelperPoint> _patrolPoints;
    private MoneyHelperPoint _targetPoint;
    private Transform _dropMoneyPoint;
    private MoneyStack _moneyStack;
    private WadOfMoneyPool _wadOfMoneyPool;

    public int Capacity => (int)_upgradableMoneyCapacity.Value;
    public int CollectedMoney => _moneyPicker.MoneyStack.WadOfMonies.Count;
    /// <summary>
    /// Random.Range with ints excludes the upper bound, hence the +1; for example (2, 4) yields 2,
    /// 3 or 4.
    /// </summary>
    private int WadOfMoneysToDrop => Random.Range(_wadMoneyDropAmount.x, _wadMoneyDropAmount.y + 1);

    public void SetLifetime(float lifetime)
    {
        // Exit starts after lifetime seconds.
        StartCoroutine(EnableLifetime(lifetime));
    }

    private void Awake()
    {
        _agent = GetComponent<NavMeshAgent>();
        _animatorController = GetComponent<VisiterAnimatorController>();
        Player = GetComponent<Player>();
        // Read before anything else changes the agent's speed, so both values are the prefab's
        // configured speed.
        _maxSpeedSqr = Mathf.Pow(_agent.speed, 2);
        _defaultSpeed = _agent.speed;
    }

    public void Init(
        List<MoneyHelperPoint> patrolPoints,
        MoneyStack moneyStack,
        Transform moneyDropPoint,
        WadOfMoneyPool wadOfMoneyPool,
        FoodContainer[] containers,
        FoodHelperTargetsDistributor targetsDistributor,
        Player player,
        StandPoints standPoints,
        Transform leavePoint)
    {
        _dropMoneyPoint = moneyDropPoint;
        _moneyStack = moneyStack;
        _wadOfMoneyPool = wadOfMoneyPool;
        _patrolPoints = patrolPoints;
        _foodContainers = containers;
        _targetsDistributor = targetsDistributor;
        // Turns off the Player component on this object; the Player property still holds it.
        Player.enabled = false;
        _standPoints = standPoints;
        _leavePoint = leavePoint;
        _collectPresenter.enabled = true;
        _collectPresenter.Init(this, player);
        _moneyPicker.enabled = true;
        // The picker's own stack is what CollectedMoney counts, not the shared _moneyStack passed
        // in above.
        _moneyPicker.MoneyStack.Init(_moneyPicker);
    }

    [ContextMenu("Patrol")]
    public void Patrol()
    {
        // Each call starts a new chain; the field keeps only the latest one.
        _patrolCoroutine = StartCoroutine(PatrolZoo());
    }

    private IEnumerator PatrolZoo()
    {
        // Needs at least one patrol point; a fresh random point is chosen for every leg.
        MoneyHelperPoint point = _patrolPoints[Random.Range(0, _patrolPoints.Count)];
        Vector3 moveDir = (point.transform.position - transform.position).normalized;
        Vector3 direction = new Vector3(moveDir.x, 0, moveDir.z);
        // Faces the point immediately using a yaw from Atan2(x, z); a direction of (1, 0, 0) gives
        // 90 degrees.
        transform.rotation = Quaternion.Euler(0, Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, 0);
        // Across this class Ratio is set to 1 while moving and 0 when stopped.
        _animator.SetFloat("Ratio", 1.0f);
        _agent.destination = point.transform.position;
        _agent.speed = _speed;
        yield return new WaitForSeconds(1.0f);

        // The one-second wait first gives the agent time to start moving; the loop ends once the
        // point is reached.
        while (_agent.remainingDistance > 0.1f)
        {
            yield return null;
        }

        _animator.SetFloat("Ratio", 0f);
        // Idles at the point for a random 0 to 1 seconds.
        yield return new WaitForSeconds(Random.Range(0f, 1f));

        _animator.SetFloat("Ratio", 1.0f);
        // Update then waits 0.4 seconds before it can start enclosure throwing again.
        _getFoodDelay = 0.4f;

        // The patrol goes on to another point until the helper leaves.
        if (IsLeave == false)
            _patrolCoroutine = StartCoroutine(PatrolZoo());

        yield break;
    }

    private FoodContainer GetFoodContainer(FoodType foodType)
    {
        // Returns null when no container matches the type or every match is already throwing.
        FoodContainer[] holders = _foodContainers.Where(x => x.FoodType == foodType).ToArray();
        // A container qualifies only if it is not throwing already; the nearest one is used.
        FoodContainer[] ableToPick = holders.Where(x => x.IsThrowing == false).ToArray();
        FoodContainer result = null;

        if (ableToPick.Length > 0)
        {
            // Nearest by straight-line distance, not NavMesh path length.
            result = ableToPick.MinBy(x => Vector3.Distance(x.transform.position, _agent.transform.position));
        }
        return result;
    }

    public void Collect(WadOfMoney money)
    {
        if (IsFullyCollected)
            return;

        // The wad is marked picked before the picker takes it, so listeners see the new count.
        money.Pick();
        _moneyPicker.Pick(money);
        CollectedAmountChanged?.Invoke();
        // Target speed is the upgraded speed plus remaining capacity times the modifier; speed 4,
        // modifier 2 and progress 0.25 give 4 + 0.75 × 2 = 5.5.
        ChangeSpeed(_upgradableSpeed.Value + (1 - CollectProgress) * _collectSpeedModify);
    }

    private void ChangeSpeed(float newSpeed)
    {
        const float Duration = 0.5f;

        _speedChangeTweener?.Kill();
        // Tweens the agent's speed from its current value to newSpeed over Duration; the previous
        // tween is killed first so two never fight.
        _speedChangeTweener = DOTween.To(x => _agent.speed = x, _agent.speed, newSpeed, Duration);
        _speedChangeTweener.onComplete += () => _speedChangeTweener = null;
    }

    private void DropCollectedMoney()
    {
        // With nothing collected no coroutine starts and _dropCoroutine keeps its old value.
        if (CollectedMoney > 0)
            _dropCoroutine = StartCoroutine(DropMoney());
    }

    private IEnumerator DropMoney()
    {
        while (CollectedMoney > 0)
        {
            // Each wad leaves the helper's own stack for the money stack, where the player takes it.
            WadOfMoney money = _moneyPicker.MoneyStack.WadOfMonies[^1];
            _moneyPicker.MoneyStack.Delete(money);
            _moneyStack.Add(money);
            CollectedAmountChanged?.Invoke();
            // One wad moves per _dropMoneyDelay seconds until the picker's stack is empty.
            yield return new WaitForSeconds(_dropMoneyDelay);
        }

        yield return null;
    }

    [ContextMenu("Collect money")]
    public void StartMoneyCollecting()
    {
        StartCoroutine(CollectMoney());
    }

    private IEnumerator CollectMoney()
    {
        // Waits with no timeout; if the helper never fills, the drop below never runs.
        while (IsFullyCollected == false)
        {
            yield return null;
        }

        // After filling it pauses a second, drops everything, waits until empty, then waits 1.5
        // seconds before looping.
        yield return new WaitForSeconds(1.0f);

        DropCollectedMoney();

        while (CollectedMoney > 0)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1.5f);

        // Collecting starts over until the helper leaves.
        if (IsLeave == false)
            StartCoroutine(CollectMoney());
    }

    private void Stand()
    {
        _standCoroutine = StartCoroutine(WalkToPoint(_standPoints.GetFreePoint().Point));
    }

    private void StopStandCoroutine()
    {
        // Stops only a walk that is still running; the field is cleared either way.
        if (_standCoroutine != null)
            StopCoroutine(_standCoroutine);

        _standCoroutine = null;
    }

    private void FreeStandPoint()
    {
        _standPoint?.Free();
    }

    private void FreeTargetPoint()
    {
        // Runs at the end of every WalkToPoint and returns the current point to the patrol list.
        if (_targetPoint != null)
            _patrolPoints.Add(_targetPoint);
    }

    private void ReleaseTarget()
    {
        // Freeing the target and stopping its enclosure's throwing come before the field is
        // cleared, so the next frame of Update can claim another one.
        _target.Free();
        _target.Enclosure.StopThrowing();
        _target = null;
    }

    private IEnumerator EnableLifetime(float lifetime)
    {
        yield return new WaitForSeconds(lifetime);
        StartCoroutine(Exit());
    }

    private void ExitZoo()
    {
        _collectPresenter.enabled = false;
        _standPoint?.Free();
        _agent.speed = _speed * 2.0f;
        // Walks to the leave point and then turns to match its rotation.
        _standCoroutine = StartCoroutine(WalkToPoint(_leavePoint, true));
    }

    private IEnumerator Exit()
    {
        // Set first so Update stops claiming targets; any held target is released and carried
        // money dropped.
        IsLeave = true;
        if (_target != null)
            ReleaseTarget();
        DropCollectedMoney();
        _animator.SetLayerWeight(1, 0);
        _animator.SetFloat("Ratio", 1);
        _agent.destination = _leavePoint.transform.position;
        yield return new WaitForSeconds(1.0f);

        while (_agent.remainingDistance > 0.1f)
        {
            yield return null;
        }

        // Raised once the agent is within 0.1 units of the leave point.
        Exited?.Invoke();
    }

    private IEnumerator WalkToPoint(Transform point, bool rotate = false)
    {
        _agent.speed = _defaultSpeed;
        _animator.SetLayerWeight(1, 0f);
        _animator.SetFloat("Ratio", 1f);
        _agent.SetDestination(point.transform.position);
        yield return new WaitForSeconds(1.0f);

        // The enabled check stops the loop from reading the distance on a disabled agent.
        while (_agent.enabled && _agent.remainingDistance > 0.1f)
        {
            yield return null;
        }

        _animator.SetFloat("Ratio", 0);

        if (rotate)
            yield return transform.DORotateQuaternion(point.transform.rotation, 0.25f).WaitForCompletion();

        FreeTargetPoint();
    }

    private void Update()
    {
        // Without a drop point nothing, including speed and animation, is updated this frame.
        if (_dropPoint == null)
        {
            return;
        }

        // Food is fetched only while staying and while the stacker is below its maximum.
        if (IsLeave == false && _foodStacker.FoodAmount(default) < _foodStacker.MaxStackCapacity)
        {
            if (_target == null)
            {
                _target = _targetsDistributor.GetFreeTarget();

                // No free target ends the frame before the speed and animation updates below.
                if (_target == null)
                    return;

                _target.Take(this);
            }
            else if (_target.Enclosure.Satiety >= _maxSatietyServe)
            {
                // A sated enclosure is released; the null check below then ends the frame.
                ReleaseTarget();
            }

            if (_target == null)
            {
                return;
            }

            // Food is thrown from the nearest free container of the target's food type, six items
            // at a time.
            if (_takeContainer == null || _takeContainer.IsThrowing == false)
            {
                _takeContainer = GetFoodContainer(_target.Enclosure.FoodType);
                _takeContainer?.ThrowItems(_foodStacker, 6, false);
            }
        }

        // Runs every frame these hold: delay expired, food held and a target claimed.
        if (_getFoodDelay <= 0 && _foodStacker.FoodAmount(default) > 0 && _target != null)
            _target.Enclosure.StartThrowing(_foodStacker, _foodThrower);

        // An empty-handed helper with no container still throwing to it gives up the target.
        if (_target != null && _foodStacker.FoodAmount(default) == 0 && (_takeContainer == null || _takeContainer.IsThrowing == false))
            ReleaseTarget();

        // Lerp clamps t, so an empty helper moves at 3 and a full one at default; default 6 with
        // progress 0.25 gives Lerp(6, 3, 0.75) = 3.75.
        _agent.speed = Mathf.Lerp(_defaultSpeed, 3, (1f - CollectProgress));

        if (CollectProgress >= 1f)
        {
            // When full, t is -1/Capacity, which Lerp clamps to 0, leaving default speed.
            _agent.speed = Mathf.Lerp(_defaultSpeed, 3, (1f - CollectProgress) - (1f / Capacity));
        }

        if (_speedChangeTweener != null)
            _agent.speed = Mathf.Lerp(_defaultSpeed, 3, (1f - CollectProgress) - (1f / Capacity));

        // Weight is 1 when standing and falls with speed; moving at half the Awake speed gives 1 -
        // 0.25 = 0.75.
        _animator.SetLayerWeight(1, 1 - (_agent.velocity.sqrMagnitude / _maxSpeedSqr));

        if (_getFoodDelay > 0)
        {
            _getFoodDelay -= Time.deltaTime;
        }
    }
}
