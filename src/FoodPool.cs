/*
 * A pool of one food prefab, whose food type is the prefab's. Each item handed out is reparented
 * under the pool and activated, and GetFromPool also places it.
 */
using UnityEngine;

public class FoodPool : ObjectsPool<FoodInfo>
{
    public FoodType FoodType => Prefab.Type;

    public FoodInfo GetFromPool(Vector3 position, Quaternion rotation)
    {
        FoodInfo food = GetFood();
        food.transform.SetPositionAndRotation(position, rotation);
        return food;
    }

    public FoodInfo GetFood() => GetObject();

    public override void OnGetObject(FoodInfo obj)
    {
        obj.transform.SetParent(transform);
        obj.gameObject.SetActive(true);
    }
}
