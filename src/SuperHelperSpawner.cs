/*
 * Keeps at most one super helper, using a PlayerPrefs flag that survives restarts. Awake gathers
 * food containers and patrol points from their parents, Start turns the lifetime from minutes into
 * seconds, and Spawn creates, wires and starts the helper. When the helper raises Exited, the flag
 * is cleared and the helper is destroyed. Load brings the helper back after a restart if the flag
 * is still set.
 */
using System.Collections.Generic;
using Zenject;
using UnityEngine;

public class SuperHelperSpawner : MonoBehaviour
{
    private const string IS_HELPER_SPAWNED_KEY = "is_helper_spawned";
    
    [SerializeField] private float _lifetime;
    [Header("Space")]
    [SerializeField] private SuperHelper _superHelperPrefab;
    [SerializeField] private WadOfMoneyPool _wadOfMoneyPool;
    [SerializeField] private Transform _foodContainersParent;
    [SerializeField] private Transform _spawnPoint;
    [SerializeField] private StandPoints _standPoints;
    [SerializeField] private FoodHelperTargetsDistributor _targetsDistributor;
    [Space]
    [SerializeField] private Transform _patrolPointsParent;
    [Space]
    [SerializeField] private MoneyStack _moneyStack;
    [SerializeField] private Transform _moneyStackStopPoint;
    [Inject] private Player _player;

    private SuperHelper _superHelper;
    private List<MoneyHelperPoint> _patrolPoints;

    private FoodContainer[] _foodContainers;

    /// <summary>
    /// A stored 1 means spawned; a missing key defaults to 0, so a fresh install reports no helper.
    /// </summary>
    public bool IsHelperSpawned => PlayerPrefs.GetInt(IS_HELPER_SPAWNED_KEY, 0) == 1;

    private void Awake()
    {
        _foodContainers = _foodContainersParent.GetComponentsInChildren<FoodContainer>();
        _patrolPoints = new List<MoneyHelperPoint>(_patrolPointsParent.GetComponentsInChildren<MoneyHelperPoint>());
    }

    private void Start()
    {
        // Spawn must come after Start or the helper gets the unscaled value; for example, 5
        // becomes 300 here.
        _lifetime *= 60f;
    }

    public void Spawn()
    {
        if (!IsHelperSpawned)
        {
            // The flag is set before instantiating, so a second Spawn call returns without making
            // another helper.
            PlayerPrefs.SetInt(IS_HELPER_SPAWNED_KEY, 1);

            _superHelper = Instantiate(_superHelperPrefab, _spawnPoint.position, _spawnPoint.rotation);
            _superHelper.SetLifetime(_lifetime);
            _superHelper.Exited.AddListener(OnHelperExited);

            // Init runs before the work starts, so the helper never starts with missing parts; it
            // leaves the way it came, through the spawn point.
            _superHelper.Init(_patrolPoints, _moneyStack, _moneyStackStopPoint, _wadOfMoneyPool, _foodContainers,
                _targetsDistributor, _player, _standPoints, _spawnPoint);

            _superHelper.Patrol();
            _superHelper.StartMoneyCollecting();
        }
    }

    private void OnHelperExited()
    {
        // The listener is removed before the helper is destroyed, so it holds no reference to a
        // dead object.
        _superHelper.Exited.RemoveListener(OnHelperExited);
        Save();

        Destroy(_superHelper.gameObject);
    }

    public void Load()
    {
        if (IsHelperSpawned)
        {
            // Clearing the flag first lets Spawn pass its guard. Spawn then sets the flag again,
            // so the restored helper starts with the full configured lifetime.
            Save();
            Spawn();
        }
    }
    
    private void Save()
    {
        PlayerPrefs.SetInt(IS_HELPER_SPAWNED_KEY, 0);
    }
}
