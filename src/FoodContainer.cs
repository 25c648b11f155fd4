/*
 * Throws pooled food items from this container toward a food stacker along a jumping curve, one
 * item per delay. Each public ThrowItems overload returns early while IsThrowing is set, raises
 * OnThrowStarted, then starts a spawning coroutine and a parallel timer coroutine. The spawning
 * coroutine waits the start delay, spawns the items, hooks the target stacker's TryAdd to each
 * non-badge item's OnMove, and clears IsThrowing at the end. StopThrowing clears the flag and
 * stops both coroutines together.
 */
using System.Collections;
using Gameplay.Context;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class FoodContainer : MonoBehaviour
{
    /// <summary>
    /// Receives false from the parameterless overload and the negation of isPlayer from the others.
    /// </summary>
    public UnityAction<bool> OnThrowStarted;

    [SerializeField] private UpgradableValue _foodDropSpeed;
    [SerializeField] private FoodPool _pool;
    [Space]
    [SerializeField] private Transform _throwPoint;
    [Space]
    [SerializeField] private float _throwSpeed = 2;
    
    [Space]
    [SerializeField] private float _pullingForce = 2;
    [SerializeField][Space]private Transform _standPoint;
    
    public Transform StandPoint => _standPoint;
    public FoodType FoodType => _pool.FoodType;
    /// <summary>
    /// Read again on every loop pass, so a change to the upgradable value during a throw changes
    /// the spacing of the remaining items.
    /// </summary>
    public float ThrowingDelay => _foodDropSpeed.Value;
    public bool IsThrowing { get; private set; }
    public bool IsThrowingToPlayer { get; private set; }

    private float _timer;

    public float TimerValue => _timer;

    [Inject] private Player _player;
    public Player Player => _player;
    
    public void ThrowItems()
    {
        if (IsThrowing)
            return;

        // This is the only place IsThrowingToPlayer is written.
        IsThrowingToPlayer = false;
        IsThrowing = true;
        OnThrowStarted.Invoke(false);
        // With isPlayer false, items fly to the position of the player's stacker and feed its
        // TryAdd through the non-player branch.
        StartCoroutine(Spawning(_player.PlayerFoodStacker, false));
        StartCoroutine(Timer());
    }

    public void ThrowItems(FoodStacker playerFoodStacker, int amount, bool isPlayer)
    {
        if (IsThrowing)
            return;
        
        IsThrowing = true;
        OnThrowStarted.Invoke(!isPlayer);
        StartCoroutine(Spawning(playerFoodStacker, amount, isPlayer));
        StartCoroutine(Timer());
    }
    
    public void ThrowItems(FoodStacker playerFoodStacker, int amount, float throwingDelay, bool isPlayer)
    {
        if (IsThrowing)
            return;
        
        IsThrowing = true;
        OnThrowStarted.Invoke(!isPlayer);
        StartCoroutine(Spawning(playerFoodStacker, amount, throwingDelay, isPlayer));
        StartCoroutine(Timer());
    }

    public void StopThrowing()
    {
        IsThrowing = false;
        // Stops both Spawning and Timer; items already in flight keep their OnMove subscriptions,
        // and _timer keeps its last value.
        StopAllCoroutines();
    }

    private IEnumerator Spawning(FoodStacker playerFoodStacker, bool isPlayer)
    {
        yield return new WaitForSeconds(CommonValues.StartFoodChoiceDelay);

        // Captured once before the loop, so every item targets where the stacker stood when
        // spawning began.
        var toInventoryPosition = isPlayer ? _player.transform.position :
            playerFoodStacker.transform.position;

        FoodType foodType;
        foodType = _pool.FoodType;
        
        int i = 0;
        // The item count is read on each pass rather than cached.
        while (i < ProjectContext.NormalGame.FoodToInventory)
        {
            var food = _pool.GetFromPool(transform.position, _throwPoint.rotation);
            // Random.value lies in [0,1], so the curve's middle point sits between 4 and 5 units
            // above the container.
            food.MoveFromToOnJumpingCurve(transform.position,
                transform.position + Vector3.up * (4 + Random.value), toInventoryPosition, 0.5f, 8f, false);

            // Badge items are thrown but never added to a stacker.
            if (food.Type != FoodType.Badge)
            {
                if (isPlayer)
                    food.OnMove += _player.PlayerFoodStacker.TryAdd;
                else
                    food.OnMove += playerFoodStacker.TryAdd;
            }

            // The wait also follows the last item, so IsThrowing stays true one delay longer; with
            // 3 items, delay 0.5 and start delay d, it clears after d + 1.5 s.
            yield return new WaitForSeconds(ThrowingDelay);

            i++;
        }

        IsThrowing = false;
    }
    
    private IEnumerator Spawning(FoodStacker playerFoodStacker, int amount, bool isPlayer)
    {
        yield return new WaitForSeconds(CommonValues.StartFoodChoiceDelay);

        var toInventoryPosition = isPlayer ? _player.transform.position :
            playerFoodStacker.transform.position;

        FoodType foodType;
        
        foodType = _pool.FoodType;
        
        int i = 0;
        while (i < amount)
        {
            var food = _pool.GetFromPool(transform.position, _throwPoint.rotation);
            food.MoveFromToOnJumpingCurve(transform.position,
                transform.position + Vector3.up * 4, toInventoryPosition, 0.5f, 8f, false);

            if (food.Type != FoodType.Badge)
            {
                if (isPlayer)
                    food.OnMove += _player.PlayerFoodStacker.TryAdd;
                else
                    food.OnMove += playerFoodStacker.TryAdd;
            }

            yield return new WaitForSeconds(ThrowingDelay);

            i++;
        }

        IsThrowing = false;
    }
    
    /// <summary>
    /// Spaces items by the caller's throwingDelay, while Timer still measures against
    /// ThrowingDelay.
    /// </summary>
    private IEnumerator Spawning(FoodStacker playerFoodStacker, int amount, float throwingDelay, bool isPlayer)
    {
        yield return new WaitForSeconds(CommonValues.StartFoodChoiceDelay);

        var toInventoryPosition = isPlayer ? _player.transform.position :
            playerFoodStacker.transform.position;

        FoodType foodType;
        foodType = _pool.FoodType;
        
        int i = 0;
        while (i < amount)
        {
            var food = _pool.GetFromPool(transform.position, _throwPoint.rotation);
            food.MoveFromToOnJumpingCurve(transform.position,
                transform.position + Vector3.up * 4, toInventoryPosition, 0.5f, 8f, false);

            if (food.Type != FoodType.Badge)
            {
                if (isPlayer)
                    food.OnMove += _player.PlayerFoodStacker.TryAdd;
                else
                    food.OnMove += playerFoodStacker.TryAdd;
            }

            yield return new WaitForSeconds(throwingDelay);

            i++;
        }

        IsThrowing = false;
    }

    private IEnumerator Timer()
    {
        _timer = 0f;
        // The length does not depend on the item count: with delay D and start delay S the timer
        // stops after S + D, while spawning n items takes S + nD.
        while (_timer < ThrowingDelay + CommonValues.StartFoodChoiceDelay)
        {
            _timer += Time.deltaTime;
            yield return null;
        }
    }
}
