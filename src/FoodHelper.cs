/*
 * Drives one helper through an endless cycle: it claims a target from the distributor, walks to an
 * idle container of that enclosure's food type, loads its stacker, walks to the enclosure's drop
 * point and throws the food in, then releases the target. When the distributor has no target, it
 * releases any previous stand point, claims a free one, hops there, turns and polls until a target
 * appears. Init has to run before Patrol. Update and the speed events keep the agent speed in step
 * with the animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

/// <summary>
/// Helper that loops claiming a target enclosure, takes its food at a container and throws it in,
/// and when no target is left takes a free stand point and idles there until one appears.
/// </summary>
public class FoodHelper : MonoBehaviour, IFoodHelper
{
    public UnityAction CollectedAmountChanged;
    [SerializeField] private Animator _animator;
    [SerializeField] private float _maxSatietyServe;
    [SerializeField] private float _getFoodDelay;
    [SerializeField] private float _delayAfterFoodRecieve;
    [SerializeField] private float _delayAfterFoodDrop;
    [SerializeField] private HelperFoodStacker _foodStacker;
    [SerializeField] private FoodThrower _foodThrower;
    [SerializeField] [Space] private UpgradableValue _upgradableSpeed;

    private FoodHelperTargetsDistributor _targetsDistributor;
    private FoodContainer[] _foodContainers;
    private VisiterAnimatorController _animatorController;
    private NavMeshAgent _agent;
    private FoodHelperTarget _target;
    private Enclosure _targetEnclosure;
    private Coroutine _standCoroutine;
    private StandPoints _standPoints;
    private StandPoint _standPoint;
    private Coroutine _patrolCoroutine;
    /// <summary>
    /// Square of the upgrade's MaxValue; AdjustCurrentSpeed uses it to normalise the animated
    /// speed.
    /// </summary>
    private float _maxSpeedSqr;
    public Player Player { get; private set; }

    /// <summary>
    /// Resets per-run state and stores the shared distributor, containers and stand points;
    /// PatrolZoo and Stand read these, so Init must be called before Patrol.
    /// </summary>
    public void Init(FoodHelperTargetsDistributor targetsDistributor, FoodContainer[] containers,
        StandPoints standPoints)
    {
        _target = null;
        _targetEnclosure = null;
        _standCoroutine = null;
        _standPoints = standPoints;
        _standPoint = null;
        _patrolCoroutine = null;
        _targetsDistributor = targetsDistributor;
        _foodContainers = containers;
    }

    private void AdjustCurrentSpeed()
    {
        float maxSpeed = _upgradableSpeed.Value;
        float currentXZSpeed = _animatorController.CurrentXZSpeed;
        // Mathf.Lerp clamps its factor to 0..1, so at rest the speed is 1 and it approaches
        // maxSpeed/currentXZSpeed as the animated speed nears MaxValue. Example: Value 4, MaxValue
        // 4 and current speed 2 give factor 4/16 = 0.25 and end value 4/2 = 2, so speed = 1 + 0.25
        // × (2 − 1) = 1.25.
        _agent.speed = Mathf.Lerp(1f, currentXZSpeed > 0f ? maxSpeed / currentXZSpeed : 1f, currentXZSpeed * currentXZSpeed / _maxSpeedSqr);
    }

    private void Awake()
    {
        _agent = GetComponentInChildren<NavMeshAgent>();
        _standPoint = null;
        _animatorController = GetComponent<VisiterAnimatorController>();
        _animatorController.SetAnimator(_animator);
        // The animator controller and this square must be set before the AdjustCurrentSpeed call
        // below; after that it reruns whenever the upgrade value or the animated speed changes.
        _maxSpeedSqr = _upgradableSpeed.MaxValue * _upgradableSpeed.MaxValue;
        _upgradableSpeed.ValueChanged += AdjustCurrentSpeed;
        _animatorController.SpeedChanged += AdjustCurrentSpeed;
        AdjustCurrentSpeed();
    }

    [ContextMenu("Patrol")]
    public void Patrol()
    {
        _patrolCoroutine = StartCoroutine(PatrolZoo());
    }

    private IEnumerator PatrolZoo()
    {
        // The inner loop ends when the distributor returns null; the helper then stands until a
        // target appears again.
        while (true)
        {
            // The assignment keeps the claimed target in _target so it can be freed after the
            // delivery.
            while ((_target = _targetsDistributor.GetFreeTarget()) != null)
            {
                _target.Take(this);
                _targetEnclosure = _target.Enclosure;
                FoodContainer container = GetFoodContainer(_targetEnclosure.FoodType);
                // With no idle container of this food type, the target is freed at once and the
                // loop retries on the next frame.
                if (container != null)
                {
                    yield return StartCoroutine(WalkToPoint(container.StandPoint));
                    yield return new WaitForSeconds(_getFoodDelay);
                    // The container fills the stacker up to its full capacity, and the helper
                    // waits until the container stops throwing.
                    container.ThrowItems(_foodStacker, _foodStacker.MaxStackCapacity, false);
                    yield return new WaitWhile(() => container.IsThrowing);
                    yield return new WaitForSeconds(_delayAfterFoodRecieve);
                    yield return StartCoroutine(WalkToPoint(_targetEnclosure.FoodHelperDropPoint));
                    // The first wait keeps the helper from starting while another throw into this
                    // enclosure is still running; the second waits for its own throw to finish.
                    yield return new WaitWhile(() => _targetEnclosure.IsThrowing);
                    _targetEnclosure.StartThrowing(_foodStacker, _foodThrower);
                    yield return new WaitWhile(() => _targetEnclosure.IsThrowing);
                    yield return new WaitForSeconds(_delayAfterFoodDrop);
                }
                _target.Free();
                _targetEnclosure = null;
                yield return null;
            }

            // The point held during the previous idle spell is released before a new one is
            // claimed.
            FreeStandPoint();
            Stand();
            // Polls the distributor every frame; the target found here is not claimed, because the
            // inner loop claims one on its next pass.
            yield return new WaitUntil(() => _targetsDistributor.GetFreeTarget() != null);
            if (_standCoroutine != null)
                StopStandCoroutine();
        }
    }

    private void Stand()
    {
        _standPoint = _standPoints.GetFreePoint();
        // With no free point, the helper stays where it is and only waits.
        if (_standPoint == null)
            return;
        _standPoint.Take();
        Vector3 position = _standPoint.Point.position;
        // Duration grows with the squared distance: a point 5 m away at agent speed 1.25 gives 25
        // / (13 × 1.25) ≈ 1.54 s. The agent is stopped while the jump and look-at tweens move the
        // transform.
        float duration = Vector3.SqrMagnitude(position - transform.position) / (13f * _agent.speed);
        transform.DOLookAt(position, duration).SetEase(Ease.Linear);
        transform.DOJump(position, 0.5f, 1, duration).SetEase(Ease.Linear);
        _agent.isStopped = true;
        _standCoroutine = StartCoroutine(WalkToPoint(_standPoint.Point, true));
    }

    private void StopStandCoroutine()
    {
        // Speed returns to 3.5 until AdjustCurrentSpeed next runs. The hop and turn tweens are
        // killed and the agent resumes before the stand coroutine ends.
        _agent.speed = 3.5f;
        transform.DOKill();
        _agent.isStopped = false;
        StopCoroutine(_standCoroutine);
        _standCoroutine = null;
    }

    private void FreeStandPoint()
    {
        if (_standPoint == null)
        {
            return;
        }

        _standPoint.Free();
        _standPoint = null;
    }

    private FoodContainer GetFoodContainer(FoodType foodType)
    {
        // Returns the first container of the requested type that is not currently throwing, or
        // null when none matches.
        return Array.Find(_foodContainers, x => x.IsThrowing == false && x.FoodType == foodType);
    }

    private IEnumerator WalkToPoint(Transform point, bool rotate = false)
    {
        _agent.SetDestination(point.position);

        // Unity's null check on point ends the wait if the transform is destroyed; otherwise the
        // loop waits until the path is computed and the agent is within 0.1 of the destination.
        while (point && (_agent.pathPending || _agent.remainingDistance > 0.1f))
        {
            yield return new WaitForEndOfFrame();
        }

        if (!rotate)
        {
            yield break;
        }

        // Zero speed keeps the agent from drifting during the turn. The turn sets the yaw opposite
        // to the point's own: a point at 90° leaves the helper at −90°.
        _agent.speed = 0f;
        Tween tween = transform.DORotate(new Vector3(0f, point.rotation.eulerAngles.y - 180f, 0f), 0.5f);
        tween.SetEase(Ease.OutSine);
        yield return tween.WaitForCompletion();
        yield return null;
    }

    private void Update()
    {
        // Once the animated speed passes 0.1 during a stand, the stand tweens and coroutine are
        // cancelled.
        if (_animatorController.CurrentXZSpeed > 0.1f && _standCoroutine != null)
        {
            StopStandCoroutine();
        }

        // Passes the agent's velocity to the animator controller every frame.
        _animatorController.SetSpeed(_agent.velocity);
    }
}
