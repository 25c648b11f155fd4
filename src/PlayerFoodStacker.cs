/*
 * Keeps the food the player carries in two stacks under separate parents, with one shared capacity
 * taken from an upgradable value. Food fills the primary stack alone until it reaches half
 * capacity, which turns on double stacking. After that, the rest goes to the secondary stack under
 * the secondary parent. Removal takes from the primary stack first, and every add or removal
 * checks again whether double stacking stays on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerFoodStacker : FoodStacker
{
    [SerializeField] private Transform _secondaryParent;
    [SerializeField] private float _doubleStackOffset;
    [SerializeField] private UpgradableValue _capacity;

    private Stack<FoodInfo> _primaryStack = new Stack<FoodInfo>();
    private Stack<FoodInfo> _secondaryStack = new Stack<FoodInfo>();
    private bool _enabledDoubleStack;

    /// <summary>
    /// Rounded capacity, halved elsewhere with integer division: a capacity of 9 gives 4 per stack,
    /// so AddFood stops at 8 items.
    /// </summary>
    public int MaxStackCapacity => Mathf.RoundToInt(_capacity.Value);

    public Stack<FoodInfo> PrimaryStack => _primaryStack;
    public Stack<FoodInfo> SecondaryStack => _secondaryStack;
    /// <summary>
    /// Lists the secondary items and then the primary items, each bottom to top, because a Stack
    /// enumerates from the top and Reverse flips it.
    /// </summary>
    public override List<FoodInfo> ActiveFoods => _secondaryStack.Reverse().Concat(_primaryStack.Reverse()).ToList();

    /// <summary>
    /// Counts every item in both stacks; the type argument does not filter the count.
    /// </summary>
    public override int FoodAmount(FoodType foodType)
    {
        int count = _secondaryStack.Count + _primaryStack.Count;

        return count;
    }

    public override Transform GetParent(FoodType foodType)
    {
        if (_enabledDoubleStack)
        {
            // Half of capacity. The secondary parent is chosen only while the primary stack is
            // exactly at half and the secondary stack is not.
            float maxCount = MaxStackCapacity / 2;

            if (_primaryStack.Count == maxCount && _secondaryStack.Count != maxCount)
                return _secondaryParent;
            else
                return Parent;
        }
        else
            return Parent;
    }

    public override bool NotFull(FoodType foodType)
    {
        bool result = FoodAmount(foodType) < MaxStackCapacity;

        return result;
    }

    /// <summary>
    /// Each loop checks every item of its stack, however
    /// many items it holds.
    /// </summary>
    public override bool HaveFoodType(FoodType foodType)
    {
        for (int i = 0; i < _primaryStack.Count; i += 1)
        {
            if (_primaryStack.ElementAt(i).Type == foodType)
                return true;
        }

        for (int i = 0; i < _secondaryStack.Count; i += 1)
        {
            if (_secondaryStack.ElementAt(i).Type == foodType)
                return true;
        }

        return false;
    }

    public override Vector3 GetCurrentStackPosition(FoodType foodType)
    {
        Vector3 pos;

        if (_enabledDoubleStack)
        {
            float currentStackCount = _primaryStack.Count;

            if (_secondaryStack.Count > 0)
                currentStackCount = _secondaryStack.Count;

            // In double mode the height comes from the secondary count if that stack has items,
            // otherwise from the primary count. The base stack position is used when the primary
            // stack is empty, neither stack holds this type, or the primary stack is over half
            // capacity.
            pos = _primaryStack.Count != 0 && HaveFoodType(foodType) && _primaryStack.Count <= MaxStackCapacity / 2
                ? Vector3.up * currentStackCount +
                  new Vector3(StackPosition.x, 0, StackPosition.z)
                : StackPosition;
        }
        else
            pos = Vector3.up * _primaryStack.Count + new Vector3(StackPosition.x, 0, StackPosition.z);
        
        return pos;
    }

    [ContextMenu("Swap stacks")]
    public void SwapStacks()
    {
        // Moves each item to the other parent before the references swap, passing the other
        // stack's count as it is before the swap.
        foreach (FoodInfo food in _primaryStack)
            food.SwapParent(_secondaryParent, _secondaryStack.Count);
        
        foreach (FoodInfo food in _secondaryStack)
            food.SwapParent(Parent, _primaryStack.Count);
        
        var temp = _primaryStack;
        
        _primaryStack = _secondaryStack;
        _secondaryStack = temp;
    }

    public override void AddFood(FoodInfo food)
    {
        // Busy items are ignored, and so are additions when the total is already at capacity.
        if (food.IsBusy || NotFull(food.Type) == false) return;

        if (_enabledDoubleStack == false)
        {
            AddFoodInStack(food, _primaryStack);
            return;
        }
        
        // When both halves are full, nothing is added.
        if (_primaryStack.Count < MaxStackCapacity / 2)
            AddFoodInStack(food, _primaryStack);
        else if (_secondaryStack.Count < MaxStackCapacity / 2)
            AddFoodInStack(food, _secondaryStack);
    }

    public override void Clear()
    {
        base.Clear();

        ClearStack(_primaryStack);
        ClearStack(_secondaryStack);
    }

    private void AddFoodInStack(FoodInfo food, Stack<FoodInfo> stack)
    {
        // Parent, position and sibling index are read before Push, so they reflect the count
        // without this item, which is the slot it takes.
        food.SetParent(GetParent(food.Type), GetCurrentStackPosition(food.Type));
        food.transform.localEulerAngles = Vector3.zero;
        food.transform.SetSiblingIndex(stack.Count);

        stack.Push(food);
        // May turn double stacking on once the primary stack reaches half capacity.
        CheckDoubleStackCondition();
    }

    private void ClearStack(Stack<FoodInfo> stack)
    {
        while (stack.Count > 0)
        {
            FoodInfo food = stack.Pop();
            food.Clear();
        }
    }

    public override FoodInfo GetFood(FoodType foodType)
    {
        bool foodExists = _secondaryStack.Count + _primaryStack.Count > 0;

        if (_primaryStack.Count == 0 && _secondaryStack.Count == 0 || foodExists == false)
            return null;

        FoodInfo food;

        // Takes from the primary stack first; after SwapStacks this may be the stack that was
        // secondary before.
        if (_primaryStack.Count > 0)
            food = _primaryStack.Pop();
        else
            food = _secondaryStack.Pop();

        CheckDoubleStackCondition();
        return food;
    }

    private void CheckDoubleStackCondition()
    {
        // Stays on while the secondary stack holds anything, even below half: with capacity 10,
        // primary 3 and secondary 2, it is still on.
        if (_primaryStack.Count >= MaxStackCapacity / 2 || _secondaryStack.Count > 0)
        {
            _enabledDoubleStack = true;
            return;
        }

        _enabledDoubleStack = false;
    }
}
