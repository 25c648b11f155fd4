/*
 * Forwards every trigger enter and exit on this object, from any collider and without filtering,
 * to two inspector-set events.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractableCollision : MonoBehaviour
{
    [SerializeField] private UnityEvent _triggerEnter;
    [SerializeField] private UnityEvent _triggerExit;

    private void OnTriggerEnter(Collider other)
    {
        _triggerEnter.Invoke();
    }

    private void OnTriggerExit(Collider other)
    {
        _triggerExit.Invoke();
    }
}
