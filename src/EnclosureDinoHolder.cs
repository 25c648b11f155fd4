/*
 * Keeps the dinosaurs of one enclosure in per-type slots, each with its own capacity and spawn
 * points. An egg enters through Add, often from OnPlayerCollectedEgg. A coroutine then puts the
 * egg in the nest, waits the throw duration and the nest's growth, removes the egg and spawns a
 * dino at a free point in that type's slot. Load rebuilds dinos from saved per-type counts through
 * the same CreateDino, and GetSaveData writes those counts back by type name. Each slot's dino
 * list is created on its first dino, so readers treat a null list as zero dinos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class EnclosureDinoHolder : MonoBehaviour
{
    /// <summary>
    /// One slot per dinosaur type: its capacity, its spawn points and the dinos spawned into it so
    /// far.
    /// </summary>
    [Serializable]
    public class EnclosureDinoInfo
    {
        [SerializeField] private DinoTypeSO _dinoType;
        [SerializeField] private int _dinoMaxAmount;
        [SerializeField] private Transform[] _points;
        private List<Dino> _currentDinos;

        public DinoTypeSO DinoType => _dinoType;
        public int DinoMaxAmount => _dinoMaxAmount;
        public List<Dino> CurrentDinos => _currentDinos;
        /// <summary>
        /// False while the list is still null, even when the capacity is 0. With a capacity of 2,
        /// it turns true once the second dino is added.
        /// </summary>
        public bool IsFull => _currentDinos != null && _currentDinos.Count >= _dinoMaxAmount;
        public bool IsGrowingEgg { get; set; }
        
        public void Add(Dino dino)
        {
            // The list is created on the first Add, sized to the capacity.
            if (_currentDinos == null)
                _currentDinos = new List<Dino>(_dinoMaxAmount);

            _currentDinos.Add(dino);
        }
        
        
        /// <summary>
        /// Returns the first point that has no child transforms. This works because CreateDino
        /// parents each dino under its point. It returns null when every point has a child, or when
        /// there are no points at all.
        /// </summary>
        public Transform GetDinoPoint()
        {
            foreach (var point in _points)
            {
                if(point.childCount > 0)
                    continue;
                
                return point;
            }
            
            Debug.LogError("Have no empty points but count Fuck!");
            
            return null;
        }
    }
    
    [SerializeField] private EnclosureDinoInfo[] _mainDinoInfos;
    [SerializeField] private DinoNest _nest;
    [SerializeField] private Transform _dropPoint;
    [SerializeField] private AppearManager _dropEggMark;
    [SerializeField] private AppearManager _dropEggMarkCircle;
    [SerializeField, Space] private float _throwDuration = 1;
    [SerializeField] private float _pullingSpeed;
    [Inject] private Player _player;
    public UnityEvent DinoStateChanged;
    private Enclosure _enclosure;
    
    
    /// <summary>
    /// True while any slot has an egg in its pull-and-grow phase.
    /// </summary>
    public bool IsGrowingEgg => _mainDinoInfos.Any(x => x.IsGrowingEgg);
    public DinoTypeSO GrowingType => _mainDinoInfos.FirstOrDefault(x => x.IsGrowingEgg)?.DinoType;
    public Enclosure Enclosure
    {
        get => _enclosure;
        private set => _enclosure = value;
    }

    public EnclosureDinoInfo[] MainDinoInfos => _mainDinoInfos;
    /// <summary>
    /// Slots with a null list count as 0. For example, slots holding 2 dinos, 1 dino and null give
    /// 3.
    /// </summary>
    public int DinoAmount => _mainDinoInfos.Sum(x => x.CurrentDinos?.Count ?? 0);
    public bool HasDinos => DinoAmount > 0;
    public Transform DropPoint => _dropPoint;
    public float GrowingTimerEllapsed => _nest.GrowingTimerEllapsed;

    private void Awake()
    {
        // The Enclosure is looked up once on a parent object, so the holder must sit under it in
        // the hierarchy.
        _enclosure = GetComponentInParent<Enclosure>();
    }

    public void EnableNest()
    {
        _nest.gameObject.SetActive(true);
    }

    public void DisableNest()
    {
        _nest.gameObject.SetActive(false);
    }

    private void OnPlayerDroppedEgg()
    {
        // A duration of 0 shows both drop marks at once.
        _dropEggMark.Enable(0f);
        _dropEggMarkCircle.Enable(0f);
    }

    /// <summary>
    /// The enclosure takes the egg the player carries, unless it refuses it; a refused egg stays with the player.
    /// </summary>
    public void OnPlayerCollectedEgg()
    {
        // Add returns true only when it has started growing the egg. Only then does Get take the
        // egg from the player's holder.
        if (_player.EggHolder.CurrentEgg != null && Add(_player.EggHolder.CurrentEgg))
            _player.EggHolder.Get();
    }
    
    public void Load(JsonDinos[] jsonDinos)
    {
        for (var i = 0; i < jsonDinos.Length; i++)
        {
            var jsonDino = jsonDinos[i];
            
            // Only the first slot matching the type name is used; saved types with no slot here are
            // dropped.
            var enclosureInfo = _mainDinoInfos.FirstOrDefault(x => x.DinoType.name == jsonDino.TypeName);
            if (enclosureInfo == null)
                continue;
            
            for (var j = 0; j < jsonDino.Amount; j++)
            {
                // Extra saved dinos beyond the slot's capacity are discarded.
                if(enclosureInfo.IsFull)
                    break;
                
                CreateDino(enclosureInfo);
            }
        }
    }
    
    /// <summary>
    /// Slots that never received a dino are left out. Each entry stores only the type name and
    /// count, which Load matches back by name.
    /// </summary>
    public JsonDinos[] GetSaveData()
    {
        return _mainDinoInfos
            .Where(x => x.CurrentDinos != null)
            .Select(x =>
            {
                var saveData = new JsonDinos(x.DinoType.name, x.CurrentDinos.Count);

                return saveData;
            })
            .ToArray();
    }

    public int TypeCount(DinoTypeSO dinoTypeSo)
    {
        var enclosureDinoInfo = _mainDinoInfos.FirstOrDefault(x => x.DinoType == dinoTypeSo);

        // Returns 0 when no slot has this type, or when the slot has no dinos yet.
        return enclosureDinoInfo?.CurrentDinos?.Count ?? 0;
    }

    public bool HasType(DinoTypeSO dinoTypeSo)
    {
        var holderInfo = _mainDinoInfos.FirstOrDefault(x => x.DinoType == dinoTypeSo);

        if (holderInfo == null)
            return false;

        return holderInfo.CurrentDinos != null && holderInfo.CurrentDinos.Count > 0;
    }
    
    public void TakeEgg()
    {
        _nest.Take();
    }

    public bool Add(Egg egg)
    {
        // Eggs of a type with no slot, for a full slot, or while the nest grows another egg, are
        // refused and start no growth.
        var enclosureDinoInfo = _mainDinoInfos.FirstOrDefault(x => x.DinoType == egg.type);

        if (enclosureDinoInfo == null)
        {
            Debug.LogError($"We do not have a holderInfo for type {egg.type}");
            return false;
        }
        
        if(enclosureDinoInfo.IsFull || IsGrowingEgg)
        {
            return false;
        }
        
        // Add returns true at once; the dino appears later, when the coroutine finishes.
        StartCoroutine(AddEgg(egg));
        return true;
    }

    private bool IsWrongEgg(Egg egg)
    {
        var anyFull = _mainDinoInfos.Any(y => y.IsFull);
        return HasType(egg.type) == false && anyFull;
    }

    private IEnumerator AddEgg(Egg egg)
    {
        // A null type is only logged. The coroutine goes on and looks up a slot for a null type.
        if (egg.type == null)
            Debug.LogError("Egg TYPE IS NULL");
        
        _nest.CollectItem(egg.gameObject);
        _nest.DeactivateParticle();

        var info = _mainDinoInfos.FirstOrDefault(x => x.DinoType == egg.type);
        // IsGrowingEgg stays true for the pull delay and the growing time, which is what
        // IsGrowingEgg and GrowingType report to callers.
        info.IsGrowingEgg = true;
        
        yield return new WaitForSeconds(_throwDuration);
        // Suspends until whatever Grow yields completes, after the fixed throw delay.
        yield return _nest.Grow();

        info.IsGrowingEgg = false;
        
        // The egg is taken from the nest before the new dino is spawned and shown.
        TakeEgg();
        CreateDino(info).Appear();
    }

    /// <summary>
    /// Picks the first slot of the given type. Unlike Add, it checks neither IsFull nor the growing
    /// state.
    /// </summary>
    public Dino CreateDino(DinoTypeSO dinoTypeSo)
    {
        var enclosureDinoInfo = _mainDinoInfos.FirstOrDefault(x => x.DinoType == dinoTypeSo);

        return CreateDino(enclosureDinoInfo);
    }

    private Dino CreateDino(EnclosureDinoInfo enclosureDinoInfo)
    {
        var prefab = enclosureDinoInfo.DinoType.Prefab;
        var point = enclosureDinoInfo.GetDinoPoint();
        // The dino takes the prefab's rotation and is parented to the point, which marks that
        // point as occupied for later calls.
        var dino = Instantiate(prefab, point.position, prefab.transform.rotation, point);
        
        enclosureDinoInfo.Add(dino);

        // Fires whenever a creation leaves the slot at capacity. With a capacity of 3, that
        // happens on the third dino, including dinos created during Load.
        if (enclosureDinoInfo.IsFull)
        {
            DinoStateChanged.Invoke();
        }

        return dino;
    }
}
