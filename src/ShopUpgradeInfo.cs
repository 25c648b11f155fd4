/*
 * One level's row: its price, the value applied to the game and the value shown.
 */
using UnityEngine;

[System.Serializable]
public struct ShopUpgradeInfo
{
    [SerializeField] private int _price;
    [SerializeField] private float _actualValue, _fakeValue;

    public float ActualValue => _actualValue;
    public float FakeValue => _fakeValue;
    public int Price => _price;
}
