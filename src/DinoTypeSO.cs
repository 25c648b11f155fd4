/*
 * An editor-made asset for one dino type, with its id, name, icon, prefab and price, all
 * read-only. DinosManager matches types by ID and saves counts by the asset's name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Dino", menuName = "Scriptable Objects/New Dino Type")]
public class DinoTypeSO : ScriptableObject
{
    [SerializeField] private int _id;
    [SerializeField] private string _name;
    [SerializeField] private Sprite _icon;
    [SerializeField] private Dino _prefab;
    [SerializeField] private int _price;

    public int ID => _id;
    public string Name => _name;
    public Sprite Icon => _icon;
    public Dino Prefab => _prefab;
    public int Price => _price;
}
