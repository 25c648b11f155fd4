/*
 * An abstract holder of stacked food. Subclasses decide for each food type how much fits, where
 * items sit and which item comes out. The base keeps a LIFO Stack and raises AmountChanged after
 * each successful TryAdd and after every UseFood.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public abstract class FoodStacker : MonoBehaviour
{
    public UnityAction AmountChanged;

    [SerializeField] protected Transform _root;
    [SerializeField] private Vector3 _stackPosition;
    [SerializeField] protected float _effectiveStackOffset;

    protected Stack<FoodInfo> Stack { get; } = new Stack<FoodInfo>();
    public Transform Parent => _root;
    public Vector3 StackPosition => _stackPosition;
    /// <summary>
    /// A Stack enumerates from the top, so reversing it lists food from oldest to newest.
    /// </summary>
    public virtual List<FoodInfo> ActiveFoods => Stack.Reverse().ToList();

    public abstract int FoodAmount(FoodType foodType);
    public abstract Transform GetParent(FoodType foodType);
    public abstract bool NotFull(FoodType foodType);
    public abstract bool HaveFoodType(FoodType foodType);
    public abstract Vector3 GetCurrentStackPosition(FoodType foodType);
    public abstract void AddFood(FoodInfo food);
    public abstract FoodInfo GetFood(FoodType foodType);

    public virtual void Clear()
    {
        Stack.Clear();
    }

    public void TryAdd(FoodInfo food)
    {
        // When the holder is full, the food goes to its own Clear instead of being added, and no
        // change event fires.
        if (NotFull(food.Type) == false)
        {
            food.Clear();
            return;
        }

        AddFood(food);
        FoodAmountChanged(food.Type);
    }

    public FoodInfo UseFood(FoodType foodType)
    {
        FoodInfo food = GetFood(foodType);
        // The event fires after any GetFood, whatever that call returns.
        FoodAmountChanged(foodType);
        return food;
    }

    public void UpdateFood()
    {
        AmountChanged?.Invoke();
    }

    protected void FoodAmountChanged(FoodType foodType)
    {
        UpdateFood();
    }

    protected void CreateStackItem(FoodInfo food)
    {
        // Skip(1).FirstOrDefault picks the second item from the top, or null when the stack holds
        // fewer than two. If the new food was pushed first, that is the item under it.
        food.GetComponentInChildren<StackItem>(true).Init(food, Stack.Skip(1).FirstOrDefault(), _effectiveStackOffset);
    }
}
