/*
 * Serializable save record for one enclosure: its key, satiety, purchase flag and the JsonDinos
 * entries it holds.
 */
using UnityEngine;

[System.Serializable]
public struct JsonEnclosure
{
    public string Key;
    public float Satiety;
    public bool IsPurchased;
    public JsonDinos[] Dinos;

    public JsonEnclosure(string key, float satiety, bool isPurchased, JsonDinos[] dinos)
        => (Key, Satiety, IsPurchased, Dinos) = (key, satiety, isPurchased, dinos);
}
