using UnityEngine;
using Zenject;

public class VisitersAmountPresenter : TextCounter
{
    [Inject] private VisitersSpawner _visitersSpawner;

    public void PrintVisitersAmount()
    {
         int visitersAmount = _visitersSpawner.Visiters.Count + _visitersSpawner.IniterCount;
         
         // Prints limit, max amount and the overflow beyond max; with 12 visitors and max 10 it
         // shows "+ 2", and a negative number when under max.
         PrintText($"{_visitersSpawner.Limit} | {_visitersSpawner.MaxAmount} + {visitersAmount - _visitersSpawner.MaxAmount}");
    }

    private void Awake()
    {
        // Handlers are never removed, so the spawner keeps a reference after this presenter is
        // destroyed.
        _visitersSpawner.VisiterInited += PrintVisitersAmount;
        _visitersSpawner.VisiterRejected += PrintVisitersAmount;
        _visitersSpawner.VisitersLimitChanged += PrintVisitersAmount;
    }

    private void OnEnable()
    {
        // Refreshes the text each time the object is re-enabled, since events may have fired while
        // it was inactive.
        PrintVisitersAmount();
    }
}
