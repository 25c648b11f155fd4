using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class VisitersPool : ObjectsPool<Visiter>
{
    [SerializeField] private MoneyDropper _moneyDropper;

    private List<Visiter> _appearingUnits = new List<Visiter>();

    public int UnitAmount => _objects.FindAll(x => Condition(x) == false).Count;
    public Visiter[] GetAllUnits() => _objects.ToArray();

    /// <summary>
    /// Kept inactive for a random 1 or 2 seconds (integer Range excludes 3) before appearing and
    /// starting its walk; meanwhile it is not handed out again.
    /// </summary>
    public override void OnGetObject(Visiter obj)
    {
        obj.gameObject.SetActive(false);
        obj.SetMoneyDropper(_moneyDropper);
        _appearingUnits.Add(obj);

        DOVirtual.DelayedCall(Random.Range(1, 3), () =>
        {
            _appearingUnits.Remove(obj);
            obj.gameObject.SetActive(true);
            obj.StartWalkthrough();
        }).SetId(obj);
    }

    public override void OnObjectReturn(Visiter obj)
    {
        DOTween.Kill(obj);
        _appearingUnits.Remove(obj);
    }

    protected override bool Condition(Visiter obj) => base.Condition(obj) && _appearingUnits.Contains(obj) == false;
}
