/*
 * Serializable type name and amount pair. SerializeField lets JsonUtility write the private fields
 * while callers can only read them.
 */
using UnityEngine;

[System.Serializable]
public struct JsonDinos
{
    [SerializeField] private string _typeName;
    [SerializeField] private int _amount;

    public JsonDinos(string typeName, int amount)
        => (_typeName, _amount) = (typeName, amount);

    public string TypeName => _typeName;
    public int Amount => _amount;
}
