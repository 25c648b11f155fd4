/*
 * Holds the dino records of two parents and their hybrid, and counts how many parents are unlocked
 * so callers can check whether both are.
 */
using UnityEngine;

public struct HybridDinoInfo
{
    public HybridDinoInfo(DinosManager.DinoInfo mainParentInfo, DinosManager.DinoInfo secondParentInfo, DinosManager.DinoInfo hybridInfo)
    {
        _mainParentInfo = mainParentInfo;
        _secondParentInfo = secondParentInfo;
        _hybridInfo = hybridInfo;
    }

    private DinosManager.DinoInfo _mainParentInfo;
    private DinosManager.DinoInfo _secondParentInfo;
    private DinosManager.DinoInfo _hybridInfo;

    public DinosManager.DinoInfo MainParentInfo => _mainParentInfo;
    public DinosManager.DinoInfo SecondParentInfo => _secondParentInfo;
    public DinosManager.DinoInfo HybridInfo => _hybridInfo;
    /// <summary>
    /// Each unlocked parent adds 1. For example, an unlocked main parent and a locked second parent
    /// give 1 + 0 = 1, so HasAllPatrents is false.
    /// </summary>
    public int ParentsAmount => (_mainParentInfo.IsUnlocked == false ? 0 : 1) + (_secondParentInfo.IsUnlocked == false ? 0 : 1);
    public bool HasAllPatrents => ParentsAmount == 2;
}
