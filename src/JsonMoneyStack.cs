/*
 * Stores saved money amounts and turns them back into objects. GetWadOfMonies takes one pooled
 * WadOfMoney for each saved entry, initializes it with that entry's amount, and returns them in
 * saved order.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct JsonMoneyStack
{
    [SerializeField] private JsonMoney[] _monies;

    public JsonMoneyStack(JsonMoney[] monies)
         => _monies = monies;

    public JsonMoney[] Monies => _monies;

    public List<WadOfMoney> GetWadOfMonies(WadOfMoneyPool pool)
    {
        List<WadOfMoney> wadOfMonies = new List<WadOfMoney>();

        foreach (JsonMoney money in _monies)
        {
            WadOfMoney wadOfMoney = pool.GetObject();
            wadOfMoney.Init(money.MoneyAmount);
            wadOfMonies.Add(wadOfMoney);
        }

        return wadOfMonies;
    }
}
