/*
 * Spawns park visitors from two object pools, a regular one and a VIP one. A coroutine started in
 * Start wakes after each delay. While spawning is switched on and the count is below a target set
 * by the purchased enclosures, it picks a pool and calls SpawnVisiter. SpawnVisiter tracks each
 * initialised visitor in a list. The visitor's OnExited event removes it again, and
 * VisitersAmountChanged fires on each change.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class VisitersSpawner : MonoBehaviour
{
    public UnityEvent VisitersAmountChanged;

    [Header("Visiters Amount Settings"), SerializeField]
    private int[] _visitersPerDinoAmount;

    [Header("Delay Settings"), SerializeField]
    private float _spawningDelay;
    [SerializeField]
    private float _unitSpawnDelay;
    [SerializeField]
    private float _vipSpawningDelay;
    [SerializeField]
    private int _minMoodIndexForVIP;
    [SerializeField]
    private int _maxVisitersAmount;

    [Space]
    [SerializeField]
    private UpgradableValue _vipSpawnChance;

    [Header("Spawn Settings")]
    [SerializeField]
    private VisitersIniter _visitersIniter;

    [SerializeField]
    private VisitersPool _visitersPool;
    [SerializeField]
    private VisitersPool _vipVisitersPool;

    [Inject]
    private MoodController _moodController;
    [Inject]
    private EnclosuresManager _enclosuresManager;

    private List<Visiter> _currentVisiters = new List<Visiter>();

    private bool _isSpawning;
    private float _lastSpawnedVIPTime;

    /// <summary>
    /// Purchased enclosures times the largest per-dino entry. With 3 purchased enclosures and
    /// entries {2, 4} the target is 12. The array needs at least one entry, as Max throws on an
    /// empty sequence.
    /// </summary>
    public int TargetVisitersAmount =>
        _enclosuresManager.PurchasedEnclosures.Count() * _visitersPerDinoAmount.AsEnumerable().Max();

    public int VisitersAmount => _currentVisiters.Count;

    public int MaxAmount => _maxVisitersAmount;

    private Enclosure[] Enclosures => _enclosuresManager.Enclosures;

    public IEnumerable<Enclosure> GetUnlockedEnclosuresWithDinos()
    {
        return Enclosures.Where(x => x.Buyable.IsPurchased && x.HasDinos);
    }

    public int GetUnlockedEnclosuresAmount()
    {
        return Enclosures.Where(x => x.Buyable.IsPurchased).Count();
    }

    public int GetDinosAmount()
    {
        return Enclosures.Count(x => x.HasDinos);
    }

    /// <summary>
    /// This counts every enclosure with dinos, purchased or not, with the same largest per-dino
    /// entry.
    /// </summary>
    public int GetDefaultVisitersAmount() =>
        GetDinosAmount() * _visitersPerDinoAmount.AsEnumerable().Max();

    /// <summary>
    /// Only the regular pool is searched, so VIP units never appear here.
    /// </summary>
    private Visiter[] GetWalkingVisiters()
    {
        var visiters = _visitersPool.GetAllUnits();

        visiters = visiters.Where(x => x.IsFree).ToArray();

        return visiters;
    }

    public void StartSpawning()
    {        
        _isSpawning = true;
    }

    public void StopSpawning()
    {
        _isSpawning = false;
    }

    private void Start()
    {
        StartCoroutine(SpawnVisiters());
    }

    private IEnumerator SpawnVisiters()
    {
        // Both waits are built once from the field values, so delays changed later do not take
        // effect until the coroutine restarts.
        WaitForSeconds delay = new WaitForSeconds(_spawningDelay), unitDelay = new WaitForSeconds(_unitSpawnDelay);

        while (gameObject.activeSelf)
        {
            yield return delay;

            // A skipped pass waits only the main delay, while a spawn adds unitDelay after it.
            if (_isSpawning == false || VisitersAmount >= TargetVisitersAmount)
                continue;

            // A VIP is chosen only if mood is high enough, the VIP pool holds fewer than
            // floor(target × chance) units, and a roll from 0 to 100 is at most chance × 100. With
            // target 12 and chance 0.25 the cap is 3, and 26 of the 101 rolls pass.
            VisitersPool pool =
                _moodController.CurrentMoodIndex >= _minMoodIndexForVIP &&
                _vipVisitersPool.UnitAmount < Mathf.FloorToInt(TargetVisitersAmount * _vipSpawnChance.Value) &&
                Random.Range(0, 101) <= _vipSpawnChance.Value * 100 ? _vipVisitersPool : _visitersPool;

            if (pool == _vipVisitersPool)
            {
                _lastSpawnedVIPTime = Time.time;
                Debug.Log("Spawned vipper");
            }

            SpawnVisiter(pool);

            yield return unitDelay;
        }
    }

    public void SpawnVisiter(VisitersPool pool)
    {
        // An empty pool yields null, and then no visitor is spawned or counted.
        var visiter = pool.GetObject();

        if (visiter == null)
            return;

        // A refused visitor goes back to the pool uncounted.
        if (_visitersIniter.Init(this, visiter) == false)
        {
            pool.ReturnObject(visiter);
            return;
        }

        _currentVisiters.Add(visiter);

        // The visitor is unsubscribed again when it has exited, so a reused pooled unit does not
        // pile up listeners.
        visiter.OnExited += DeleteVisiter;

        // This fires after the list is updated, so listeners reading VisitersAmount see the new
        // count.
        VisitersAmountChanged?.Invoke();
    }

    private void DeleteVisiter(Visiter visiter)
    {
        // The visitor is removed from the tracked list before listeners are told.
        _currentVisiters.Remove(visiter);

        visiter.OnExited -= DeleteVisiter;

        VisitersAmountChanged?.Invoke();
    }
}
