/*
 * Holds food of any type in one visible stack limited by an upgradable capacity, plus a reserve
 * stack. Once the visible stack is full, each new piece goes into the reserve. When the reserve
 * already holds a piece, the newest reserved piece is pushed onto the visible stack and the new
 * piece takes its place in the reserve.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelperFoodStacker : FoodStacker
{
    [Space]
    [SerializeField] private UpgradableValue _upgradableCapacity;
    public int MaxStackCapacity => (int)_upgradableCapacity.Value;
    private Stack<FoodInfo> _primaryStack = new();

    public override void Clear()
    {
        // Only the reserve is replaced; the visible Stack is left as it is.
        _primaryStack = new();
    }

    /// <summary>
    /// The type is ignored because every piece shares one stack.
    /// </summary>
    public override int FoodAmount(FoodType foodType) => Stack.Count;

    public override Transform GetParent(FoodType foodType) => _root;

    public override Vector3 GetCurrentStackPosition(FoodType foodType)
    {
        // While not full, the slot goes down 0.5 per piece: with 3 pieces it is 1.5 below this
        // transform; when full it rises by the offset times count + 1.
        if (NotFull(foodType)) return transform.position + Vector3.down * (Stack.Count * 0.5f);
        else
        {
            Vector3 pos = transform.position;
            pos.y += _effectiveStackOffset * (Stack.Count + 1);
            return pos;
        }
    }

    public override FoodInfo GetFood(FoodType foodType)
    {
        // Stack.Pop throws on an empty stack, so callers need HaveFoodType first.
        return Stack.Pop();
    }

    public override bool NotFull(FoodType foodType)
    {
        return Stack.Count < MaxStackCapacity;
    }

    public override bool HaveFoodType(FoodType foodType)
    {
        return FoodAmount(foodType) > 0;
    }

    public override void AddFood(FoodInfo food)
    {
        FoodInfo _food = null;

        if (NotFull(food.Type))
        {
            _food = food;
        }
        else
        {
            // When full with an empty reserve, the new piece waits in the reserve.
            if (!_primaryStack.TryPop(out FoodInfo lastFood))
            {
                _primaryStack.Push(food);
                return;
            }
            // The reserved piece goes onto the visible stack even when it is already at capacity,
            // so the count can exceed MaxStackCapacity.
            _food = lastFood;
            _primaryStack.Push(food);
        }

        Stack.Push(_food);
        FoodAmountChanged(_food.Type);
        CreateStackItem(_food);
    }
}
