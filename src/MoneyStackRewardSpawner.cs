/*
 * Places MoneyStackReward instances at child transforms of _pointsParent and stores which points
 * are occupied in a file under persistentDataPath. Start restores stacks from that file, or writes
 * the current empty state if there is no file. Spawn fills the first free point when the
 * dino-based limit allows, and picking a stack frees its point again. Every change rewrites the
 * whole file as index/occupied pairs, keyed by the order in which the points were collected.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Zenject;

public class MoneyStackRewardSpawner : MonoBehaviour
{
    private const string SAVED_STACKS_KEY = "reward_stacks";

    [SerializeField] private MoneyStackReward _moneyStack;
    [SerializeField] private Transform _pointsParent;
    [SerializeField] private WadOfMoneyPool _wadOfMoneyPool;
    [SerializeField] private int[] _stacksPerDinoAmount;
    [Inject] private EnclosuresManager _enclosuresManager;
    [Inject] private Player _player;
    [Inject] private RewardsInit _rewardsInit;
    [Inject] private SDKEventsRaiser _sdkEventsRaiser;

    private List<Transform> _spawnPoints;
    private Dictionary<Transform, MoneyStackReward> _points;

    /// <summary>
    /// The limit rises with the dino count, so lowering the count never removes stacks already
    /// placed; with no dinos no stack is placed.
    /// </summary>
    private bool CanSpawnStack => _enclosuresManager.GetDinosAmount > 0 && _points.Count < MaxStacksAmount;

    /// <summary>
    /// Read only through CanSpawnStack, whose dino check keeps dinosAmount at 1 or more here; with
    /// 0 the else branch would index -1. For the table {1,2,3}: 1 dino gives 1, 2 give 2, 3 give
    /// 3*(3/2)=3, and 4 give 3*(4/2)=6.
    /// </summary>
    private int MaxStacksAmount
    {
        get
        {
            int dinosAmount = _enclosuresManager.GetDinosAmount;
            int count;

            // Same scaling as MoneyStackReward.CurrentReward: past the table, the last entry is
            // multiplied by dinosAmount / (Length - 1) with integer division.
            if (dinosAmount > _stacksPerDinoAmount.Length - 1)
                count = _stacksPerDinoAmount[_stacksPerDinoAmount.Length - 1] * (dinosAmount / (_stacksPerDinoAmount.Length - 1)); 
            else
                count = _stacksPerDinoAmount[dinosAmount - 1];

            return count;
        }
    }

    [ContextMenu(nameof(Spawn))]
    public void Spawn()
    {
        Transform point = GetFreePoint();

        // Either failure returns before Save, so the file is left unchanged.
        if (point == null || CanSpawnStack == false)
            return;

        Spawn(point);
        Save();
    }

    public void Spawn(Transform point)
    {
        // The stack is parented under _pointsParent, but _spawnPoints was filled in Awake, so new
        // stacks never become spawn points.
        MoneyStackReward stackReward = Instantiate(_moneyStack, point.position, point.rotation, _pointsParent);
        // Plain Instantiate does not run Zenject injection, so the Inject-marked setters are
        // called here by hand.
        stackReward.Init(_enclosuresManager, _player, _wadOfMoneyPool);
        stackReward.SetRewardInit(_rewardsInit);
        stackReward.SetSDKEventsRaiser(_sdkEventsRaiser);
        // The point must be free, because Dictionary.Add throws on a key that is already present.
        _points.Add(point, stackReward);
        stackReward.Picked += OnStackPicked;
    }

    private void Awake()
    {
        _spawnPoints = new List<Transform>();
        _points = new Dictionary<Transform, MoneyStackReward>(12);
        // The results include _pointsParent itself, which is why it is filtered out below. They
        // also include deeper descendants, and only active objects.
        Transform[] childPoints = _pointsParent.GetComponentsInChildren<Transform>();

        foreach (Transform childPoint in childPoints)
        {
            if (childPoint != _pointsParent)
                _spawnPoints.Add(childPoint);
        }
    }

    private void Start()
    {
        // The file holds a single JSON line written by Save.
        if (File.Exists(Application.persistentDataPath + "/" + SAVED_STACKS_KEY))
            Load();
        else
            Save();
    }

    private void OnStackPicked(MoneyStackReward stackReward)
    {
        // This reverse lookup finds the point by its stack. It scans every entry, and Save then
        // records the point as free.
        _points.Remove(_points.FirstOrDefault(x => x.Value == stackReward).Key);
        Save();
    }

    private Transform GetFreePoint()
    {
        foreach (Transform point in _spawnPoints)
        {
            if (_points.ContainsKey(point) == false)
                return point;
        }

        return null;
    }

    private void Load()
    {
        string path = Application.persistentDataPath + "/" + SAVED_STACKS_KEY;
        string loadData;

        using (StreamReader streamReader = new StreamReader(path))
        {
            loadData = streamReader.ReadLine();
        }

        print(loadData);
        JsonMoneyStackReward jsonStack = JsonUtility.FromJson<JsonMoneyStackReward>(loadData);

        foreach (JsonStackPointPair pair in jsonStack.Pairs)
        {
            // PointIndex is an index into _spawnPoints, so a saved index beyond the current point
            // count throws.
            Transform point = _spawnPoints[pair.PointIndex];

            // Restored stacks bypass CanSpawnStack, so they come back even if the current dino
            // limit is lower.
            if (pair.HasStack)
                Spawn(point);
        }
    }

    private void Save()
    {
        string path = Application.persistentDataPath + "/" + SAVED_STACKS_KEY;
        string json;
        JsonStackPointPair[] pairs = new JsonStackPointPair[_spawnPoints.Count];
    
        for (int i = 0; i < pairs.Length; i++)
        {
            // Writes one entry per point, in list order, whether it is occupied or not.
            pairs[i] = new JsonStackPointPair(i, _points.ContainsKey(_spawnPoints[i]));
        }
    
        JsonMoneyStackReward jsonStack = new JsonMoneyStackReward(pairs);
        json = JsonUtility.ToJson(jsonStack);

        // Opening the StreamWriter replaces the previous file contents.
        using (StreamWriter streamWriter = new StreamWriter(path))
        {
            streamWriter.WriteLine(json);
        }
    }

    [System.Serializable]
    private struct JsonMoneyStackReward
    {
        public JsonStackPointPair[] Pairs;

        public JsonMoneyStackReward(JsonStackPointPair[] pairs)
        {
            Pairs = pairs;
        }
    }

    [System.Serializable]
    private struct JsonStackPointPair
    {
        public int PointIndex;
        public bool HasStack;

        public JsonStackPointPair(int pointIndex, bool hasStack)
        {
            PointIndex = pointIndex;
            HasStack = hasStack;
        }
    }
}
