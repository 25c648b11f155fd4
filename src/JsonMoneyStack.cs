using UnityEngine;

[System.Serializable]
public struct JsonMoneyStack
{
    /// <summary>
    /// The field is serialized although private, so JsonUtility can fill it.
    /// </summary>
    [SerializeField] private JsonMoney[] _monies;

    public JsonMoneyStack(JsonMoney[] monies)
         => _monies = monies;

    public JsonMoney[] Monies => _monies;
}
