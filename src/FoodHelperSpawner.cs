/*
 * Keeps the number of patrolling helpers at the smaller of the upgrade value and the purchased
 * enclosure count. It spawns the shortfall at Start and again whenever the upgrade changes or an
 * enclosure is bought. Each new helper gets the shared distributor, containers and stand points
 * and then starts patrolling. Helpers are only added here, never removed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Zenject;

public class FoodHelperSpawner : MonoBehaviour
{
    [SerializeField] private FoodHelper _helperPrefab;
    [SerializeField] private FoodHelperTargetsDistributor _targetsDistributor;
    [SerializeField] private StandPoints _standPoints;
    [SerializeField] private Transform _foodContainersParent;
    [SerializeField] private Transform _spawnPoint;
    [SerializeField] [Space] private UpgradableValue _foodHelpersAmount;
    [Inject] private EnclosuresManager _enclosuresManager;

    /// <summary>
    /// Builds a fresh array on each read, so TargetAmount counts enclosures bought since the last
    /// call.
    /// </summary>
    private Enclosure[] Enclosures => _enclosuresManager.PurchasedEnclosures.ToArray();
    /// <summary>
    /// Helper count never exceeds the number of bought enclosures, even if the upgrade
    /// allows more.
    /// </summary>
    private int TargetAmount => Mathf.Min((int) _foodHelpersAmount.Value, Enclosures.Length);
    private List<FoodHelper> _helpers;
    private FoodContainer[] _foodContainers;
    private bool _isSpawning;

    private void Awake()
    {
        _helpers = new List<FoodHelper>();
        // Containers are collected once from the parent's children and shared by every helper.
        _foodContainers = _foodContainersParent.GetComponentsInChildren<FoodContainer>();
        _foodHelpersAmount.ValueChanged += OnFoodHelpersAmountChanged;
        // The bought enclosure itself is ignored; only the new count matters through TargetAmount.
        _enclosuresManager.EnclosureBought += enclosure => OnFoodHelpersAmountChanged();
    }

    private void OnFoodHelpersAmountChanged()
    {
        StartCoroutine(ChangeHelpersAfterSpawning());
    }

    /// <summary>
    /// Defers a top-up until any spawn pass in progress has ended, checking once per frame.
    /// </summary>
    private IEnumerator ChangeHelpersAfterSpawning()
    {
        while (_isSpawning)
        {
            yield return new WaitForEndOfFrame();
        }

        Spawn();
    }

    private void Start()
    {
        Spawn();
    }

    /// <summary>
    /// Adds one helper per call and recurses until the count reaches TargetAmount. With upgrade
    /// value 3 and two enclosures, it stops after two helpers and clears _isSpawning.
    /// </summary>
    public void Spawn()
    {
        if (_helpers.Count >= TargetAmount)
        {
            return;
        }

        FoodHelper helper = SpawnHelper();
        helper.Init(_targetsDistributor, _foodContainers, _standPoints);
        helper.Patrol();
        _helpers.Add(helper);

        if (_helpers.Count < TargetAmount)
        {
            Spawn();
        }
        else
        {
            _isSpawning = false;
        }
    }

    private FoodHelper SpawnHelper()
    {
        // Marks spawning as in progress; Spawn clears the flag once the target count is reached.
        _isSpawning = true;
        FoodHelper helper = Instantiate(_helperPrefab, _spawnPoint.position, _spawnPoint.rotation);
        const float moveDuration = 0.5f;
        // Each new helper slides from the spawn point to the first stand point over half a
        // second.
        helper.transform.DOMove(_standPoints.GetPoint(0).Point.position, moveDuration).SetEase(Ease.Linear);
        return helper;
    }
}
