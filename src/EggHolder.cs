/*
 * Holds one egg at a time for the player: Add pulls an egg to the holding point and raises
 * Collected on arrival, while Get hands the egg over and raises Dropped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class EggHolder : MonoBehaviour
{
    public UnityEvent Collected;
    public UnityEvent Dropped;

    [SerializeField] private Transform _holdingPoint;
    [SerializeField] private float _throwDuration;
    [SerializeField] private float _pullingSpeed;

    public Egg CurrentEgg { get; private set; }

    public void Add(Egg egg)
    {
        float distance;

        egg.transform.SetParent(transform);
        CurrentEgg = egg;

        distance = Vector3.Distance(egg.transform.position, _holdingPoint.position);

        egg.Collider.enabled = false;
        // Duration is distance over speed: 3 units at a pulling speed of 6 takes 0.5 seconds.
        egg.transform
            .DOMove(_holdingPoint.position, distance / _pullingSpeed)
            .OnComplete(() =>
            {
                egg.transform.position = _holdingPoint.position;
                egg.transform.rotation = _holdingPoint.rotation;

                Collected?.Invoke();
            });
    }

    public Egg Get()
    {
        Egg currentEgg;
        
        currentEgg = CurrentEgg;
        // Cleared before Dropped fires, so listeners already see an empty holder.
        CurrentEgg = null;
        Dropped?.Invoke();

        return currentEgg;
    }
}
