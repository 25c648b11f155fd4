/*
 * Stores one enclosure's tuning in an asset. The money drop amount, WathTime and SatieteDiapasone
 * are kept as Vector2 pairs. Alongside them are a delay between throws and two satiety floats. All
 * are exposed read-only and nothing is computed here.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Enclosure Info")]
public class EnclosureInfoSO : ScriptableObject
{
    [SerializeField] private float _delayBetweenThrows;
    [SerializeField] private Vector2 _dropMoneyAmount;
    [SerializeField] private Vector2 _wathTime;
    [SerializeField] private Vector2 _satieteDiapasone;
    [SerializeField] private float _satietyReplenishment;
    [SerializeField] private float _satietyToSpawnFood;

    public float DelayBetweenThrows => _delayBetweenThrows;
    public Vector2 DropMoneyAmount => _dropMoneyAmount;
    public Vector2 WathTime => _wathTime;
    public Vector2 SatieteDiapasone => _satieteDiapasone;
    public float SatietyReplenishment => _satietyReplenishment;
    public float SatietyToSpawnFood => _satietyToSpawnFood;
}
