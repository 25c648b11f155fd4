/*
 * Places a new visitor at the spawn point and hands it the exit point, the mood controller and a
 * random set of enclosures locked for it. Init stores the spawner and refuses the visitor when the
 * count is full. GetEnclosuresFor picks from the spawner's unlocked enclosures that hold dinos.
 * The minimum number to watch comes from a serialized table indexed by the count of unlocked
 * enclosures.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class VisitersIniter : MonoBehaviour
{
    [SerializeField] private int[] _enclosuresAmountToWatchPerUnlockedEnclosure;
    [SerializeField, Space] private Transform _exitPoint;
    [SerializeField] private Transform _spawnPoint;
    
    [Inject] private MoodController _moodController;

    private VisitersSpawner _visitersSpawner;
    public int MinEnclosuresAmountToWatch
    {
        get
        {
            int count = _visitersSpawner.GetUnlockedEnclosuresAmount();
            
            // Clamps the index into the table, so with a 4-entry table and 7 unlocked enclosures,
            // entry 3 is used.
            if (count < 0)
            {
                count = 0;
            }
            else if (count >= _enclosuresAmountToWatchPerUnlockedEnclosure.Length)
            {
                count = _enclosuresAmountToWatchPerUnlockedEnclosure.Length - 1;
            }
            
            return _enclosuresAmountToWatchPerUnlockedEnclosure[count];
        }
        
    }

    public bool Init(VisitersSpawner visitersSpawner, Visiter visiter)
    {
        _visitersSpawner = visitersSpawner;
        
        // Refuses a new visitor once the count has reached MaxAmount; the caller gets false and
        // nothing is spawned.
        if (_visitersSpawner.VisitersAmount + 1 > _visitersSpawner.MaxAmount)
        {
            return false;
        }
        
        // The sequence is lazy; enclosures are locked when ToArray enumerates it below.
        IEnumerable<Enclosure> enclosuresToWatch = GetEnclosuresFor(visiter);

        visiter.transform.position = _spawnPoint.position;
        
        visiter.Init(enclosuresToWatch.ToArray(), _exitPoint, _moodController);
        
        return true;
    }

    private IEnumerable<Enclosure> GetEnclosuresFor(Visiter visiter)
    {
        List<Enclosure> allEnclosures = _visitersSpawner.GetUnlockedEnclosuresWithDinos().ToList();
        
        if (allEnclosures.Count == 0)
        {
            yield break;
        }
        
        // The integer Range excludes its top, so a minimum of 2 with 5 enclosures gives an amount
        // from 2 to 5.
        int amount = Random.Range(MinEnclosuresAmountToWatch, allEnclosures.Count + 1);
        
        int unwached = amount;
        int unlocked = allEnclosures.Count;
        
        for (int i = 0; i < allEnclosures.Count && unwached > 0; i++)
        {
            // Each enclosure is taken with chance wanted over remaining. For 2 wanted from 5, the
            // chance starts at 0.4 and reaches 1 once as many remain as are still needed. A failed
            // lock can still leave the visitor with fewer.
            float probability = (float)unwached/unlocked;
        
            if (probability >= Random.value)
            {
                Enclosure enclosure = allEnclosures[i];
                
                if (enclosure.TryLockWaching(visiter))
                {
                    unwached--;
                    
                    yield return enclosure;
                }
            }
            
            unlocked--;
        }
    }
}
