/*
 * Gives a person a serialized money stack that other code reads.
 */
using UnityEngine;

public class BasePerson : MonoBehaviour
{
    [SerializeField] private MoneyStack _moneyStack;

    public MoneyStack MoneyStack => _moneyStack;
}
