using UnityEngine;
using DG.Tweening;

public class VisitersPool : ObjectsPool<Visiter>
{
    [SerializeField] private MoneyDropper _moneyDropper;

    /// <summary>
    /// Kept inactive for a random 1 or 2 seconds (integer Range excludes 3) before appearing.
    /// </summary>
    public override void OnGetObject(Visiter obj)
    {
        obj.gameObject.SetActive(false);
        obj.Init(_moneyDropper);

        DOVirtual.DelayedCall(Random.Range(1, 3), () => obj.gameObject.SetActive(true));
    }
}
