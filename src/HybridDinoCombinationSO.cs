/*
 * Stores one breeding recipe as a data asset: which main and second parent dino types yield which
 * hybrid type, with read-only accessors.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Hybrid", menuName = "Scriptable Objects/New Hybrid Dino Combination")]
public class HybridDinoCombinationSO : ScriptableObject
{
    [SerializeField] private DinoTypeSO _mainParent;
    [SerializeField] private DinoTypeSO _secondParent;
    [SerializeField] private DinoTypeSO _hybrid;

    public DinoTypeSO MainParent => _mainParent;
    public DinoTypeSO SecondParent => _secondParent;
    public DinoTypeSO Hybrid => _hybrid;
}
