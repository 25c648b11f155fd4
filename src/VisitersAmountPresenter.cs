using UnityEngine;
using Zenject;

public class VisitersAmountPresenter : TextCounter
{
    [Inject] private VisitersSpawner _visitersSpawner;

    public void PrintVisitersAmount()
    {
         int visitersAmount = _visitersSpawner.VisitersAmount;
         
         // Prints the count, the target and the overflow beyond the target; with 12 visitors and a
         // target of 10 it shows "+ 2", and a negative number when under the target.
         PrintText($"{visitersAmount} | {_visitersSpawner.TargetVisitersAmount} + {visitersAmount - _visitersSpawner.TargetVisitersAmount}");
    }

    protected override void Awake()
    {
        base.Awake();

        // Handlers are never removed, so the spawner keeps a reference after this presenter is
        // destroyed.
        _visitersSpawner.VisitersAmountChanged.AddListener(PrintVisitersAmount);
    }

    private void OnEnable()
    {
        // Refreshes the text each time the object is re-enabled, since events may have fired while
        // it was inactive.
        PrintVisitersAmount();
    }
}
