/*
 * Runs one inspector-set event list while the injected player stays inside this trigger and
 * another when the player leaves. OnTriggerStay fires on every physics step, so the activation
 * actions repeat each step rather than once on entry.
 */
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public class InteractableArea : MonoBehaviour
{
    [SerializeField] private UnityEvent _activationActions;
    [SerializeField] private UnityEvent _deactivationActions;
    [Inject] private Player _player;
    private bool _isActivated;

    private void OnTriggerStay(Collider other)
    {
        // Only the player's own PlayerMovementController counts; other moving bodies do nothing here.
        if (other.TryGetComponent(out PlayerMovementController movement) && movement.gameObject == _player.gameObject)
        {
            Activate();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // This is the same player check as on stay, so other colliders leaving never fire the
        // deactivation actions.
        if (other.TryGetComponent(out PlayerMovementController movement) && movement.gameObject == _player.gameObject)
            Deactivate();
    }

    private void Activate()
    {
        _activationActions.Invoke();
    }

    private void Deactivate()
    {
        _deactivationActions.Invoke();
    }
}
