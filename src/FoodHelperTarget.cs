/*
 * Marks an enclosure as claimed by one helper: Take stores the helper, Free clears it, and IsFree
 * reports whether none holds it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;
using Zenject;
using Random = UnityEngine.Random;

public class FoodHelperTarget : MonoBehaviour
{
    private IFoodHelper _targetHandler;
    [SerializeField] private Enclosure _enclosure;
    public bool IsFree => _targetHandler == null;
    public Enclosure Enclosure => _enclosure;

    public void Take(IFoodHelper foodHelper)
    {
        // Overwrites any earlier holder without checking IsFree.
        _targetHandler = foodHelper;
    }

    public void Free()
    {
        _targetHandler = null;
    }
}
