using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A game value raised by the upgrade shops and read by the parts that use it: the base value times the factor,
/// plus the modifier that the bought upgrades add.
/// </summary>
[CreateAssetMenu]
public class UpgradableValue : ScriptableObject
{
    [SerializeField]
    private float _baseValue;
    [SerializeField]
    private float _factor = 1f;
    [SerializeField]
    private float _maxValue;

    public event UnityAction ValueChanged;

    public float BaseValue => _baseValue;
    public float Factor => _factor;
    public float MaxValue => _maxValue;
    public float AdditiveModifier { get; private set; }
    public float Value => BaseValue * Factor + AdditiveModifier;

    public void SetValue(float value)
    {
        AdditiveModifier = value - BaseValue * Factor;
        ValueChanged?.Invoke();
    }
}
