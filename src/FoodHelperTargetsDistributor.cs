using UnityEngine;
using System.Linq;
using Zenject;

/// <summary>
/// Hands food helpers a feeding spot. Spots are the FoodHelperTarget children found once in Awake,
/// so spots added later are never offered.
/// </summary>
public class FoodHelperTargetsDistributor : MonoBehaviour
{
    [Inject]
    private EnclosuresManager _enclosuresManager;

    private FoodHelperTarget[] _targets;

    public void Awake()
    {
        _targets = transform.GetComponentsInChildren<FoodHelperTarget>();
    }

    public FoodHelperTarget GetFreeTarget()
    {
        // Skips occupied spots and spots whose enclosure has no animals. Ties go to the spot whose
        // enclosure has the lowest satiety. Returns null when none qualify.
        var freeTargets = _targets.Where(x => x.IsFree).Where(x => x.Enclosure.DinoAmount > 0);

        return freeTargets.Count() > 0 ? freeTargets.OrderBy(x => x.Enclosure.Satiety).First() : null;
    }
}
