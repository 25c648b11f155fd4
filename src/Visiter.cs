/*
 * Moves a visitor through a list of enclosures with a NavMeshAgent: after a random start delay it
 * walks to each enclosure's watch point, waits a random time, drops money and unlocks watching,
 * then walks to the exit, deactivates and raises OnExited. Init must run before StartWalkthrough,
 * and the money dropper must be set before the first wait ends. The isWalkEnd flag is shared by
 * the wait coroutine, the walkthrough and Update.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using Random = UnityEngine.Random;

[RequireComponent(typeof(ModelRandomiser))]
[RequireComponent(typeof(Oscillation))]
public class Visiter : MonoBehaviour
{
    public UnityAction<Visiter> OnExited;

    [SerializeField] protected MoodEmojiShower _moodEmojiShower;
    [SerializeField] private Vector2 _speedValue;
    [SerializeField] private PunchAnimationSettings _animationSettings;
    protected Enclosure[] enclosuresToWatch;
    protected Transform exitPoint;
    protected VisiterAnimatorController _animatorController;
    protected NavMeshAgent agent;
    protected ModelRandomiser modelRandomiser;
    protected int targetEnclosureIndex;
    protected bool isWalkEnd;
    protected float speedSqr;
    protected MoneyDropper _moneyDropper;
    /// <summary>
    /// Valid only while targetEnclosureIndex is inside the array; the walkthrough loop advances it.
    /// </summary>
    protected Enclosure TargetEnclosure => enclosuresToWatch[targetEnclosureIndex];
    protected float _minDroppedMoney => TargetEnclosure.DropMoneyAmount.x;
    protected float _maxDroppedMoney => TargetEnclosure.DropMoneyAmount.y;
    public bool IsExiting => isWalkEnd;
    /// <summary>
    /// Once a wait finishes or Update sees the agent stall, this stays false until the walkthrough
    /// ends and clears the flag.
    /// </summary>
    public bool IsFree => gameObject.activeSelf && isWalkEnd == false;
    public NavMeshAgent Agent => agent;

    public void SetMoneyDropper(MoneyDropper moneyDropper)
    {
        _moneyDropper = moneyDropper;
    }

    public void Init(Enclosure[] enclosures, Transform exitPoint, MoodController moodController) 
    {
        this.exitPoint = exitPoint;
        enclosuresToWatch = enclosures;
        _moodEmojiShower.Init(moodController);
        _animatorController = GetComponent<VisiterAnimatorController>();
        _animatorController.SetAnimator(GetComponent<Animator>());
    }

    [ContextMenu(nameof(ExitFromZoo))]
    public virtual void ExitFromZoo()
    {
        // Runs only the wait at the current target enclosure; it does not walk to the exit.
        StartCoroutine(WaitNearEnclosure());
    }

    [ContextMenu(nameof(StartWalkthrough))]
    public void StartWalkthrough()
    {
        StartCoroutine(WalkThroughZoo());
    }

    protected void DropMoney()
    {
        int countDropMoney = CountDropMoney();
        
        // Rounding can give zero, and then nothing is dropped.
        if (countDropMoney > 0)
        {
            _moneyDropper.Drop(transform, countDropMoney);
        }
    }

    protected IEnumerator WaitNearEnclosure()
    {
        // Polls once per frame until the enclosure reports its checkpoint reached.
        while (TargetEnclosure.CheckPointReached(transform.position) == false)
            yield return null;

        yield return new WaitForSeconds(CountWaitTime());

        DropMoney();
        TargetEnclosure.UnlockWaching(this);
        _moodEmojiShower.Hide();
        _animatorController.RandomizeIdle();

        isWalkEnd = true;
    }

    protected IEnumerator WalkThroughZoo()
    {
        yield return new WaitForSeconds(Random.Range(3.5f, 9.5f));
        _moodEmojiShower.Show();

        // Watches each locked enclosure in turn from its view point, then leaves.
        for (targetEnclosureIndex = 0; targetEnclosureIndex < enclosuresToWatch.Length; targetEnclosureIndex++)
        {
            yield return StartCoroutine(WalkToPoint(TargetEnclosure.GetWatchPoint(this)));
            yield return StartCoroutine(WaitNearEnclosure());
        }

        yield return StartCoroutine(WalkToPoint(exitPoint.position));

        _moodEmojiShower.Idle();

        gameObject.SetActive(false);
        OnExited?.Invoke(this);
        // Cleared so the flag starts false when the object is enabled again.
        isWalkEnd = false;
    }

    protected IEnumerator WalkToPoint(Vector3 point)
    {
        agent.isStopped = false;
        agent.SetDestination(point);
        
        // The speed check and the arrival test both use a 3-unit radius, so a point already within
        // 3 units counts as reached at once.
        if (Vector3.Distance(transform.position, point) > 3f)
            _animatorController.SetSpeed(agent.speed);
        
        yield return new WaitUntil(() => Vector3.Distance(transform.position, point) <= 3f);

        // Zeroing velocity halts the agent immediately instead of letting it decelerate.
        agent.velocity = Vector3.zero;
        agent.isStopped = true;
    }

    protected virtual int CountDropMoney()
    {
        // Float Range, then rounding: a range of (1, 3) that rolls 2.6 drops 3.
        return Mathf.RoundToInt(Random.Range(_minDroppedMoney, _maxDroppedMoney));
    }

    protected virtual float CountWaitTime()
    {
        return Random.Range(TargetEnclosure.WatchTime.x, TargetEnclosure.WatchTime.y);
    }

    private void Awake()
    {
        // Overrides the serialized range, so every visitor's speed is drawn from 0.25 to 0.3.
        _speedValue = new Vector2(0.25f, 0.3f);
        agent = GetComponent<NavMeshAgent>();
        modelRandomiser = GetComponent<ModelRandomiser>();

        agent.isStopped = true;
        agent.speed = Random.Range(_speedValue.x, _speedValue.y);
    }

    private void OnEnable()
    {
        // Picks a new look each time the object is enabled.
        modelRandomiser.SelectModel();
    }

    private void PlayAppear()
    {
        Sequence sequence = DOTween.Sequence(transform);
        
        sequence
            .Append(transform.DOShakeScale(_animationSettings.Duration, _animationSettings.Strength, 40, 120, false)
                .SetEase(Ease.OutBack))
            .OnStart(() => transform.localScale = Vector3.zero);
    }

    void Update()
    {
        // A running agent with zero velocity counts as done walking, and one within 2.2 units of
        // the exit is also hidden.
        if (!agent.isStopped && agent.velocity == Vector3.zero)
        {
            if (Vector3.Distance(transform.position, exitPoint.position) < 2.2f)
                gameObject.SetActive(false);

            isWalkEnd = true;
        }
    }
}
