using UnityEngine;

public class InteractableMark : MonoBehaviour
{
    [SerializeField] private AppearManager _stateAppearance;
    [SerializeField] private Collider _collider;

    /// <summary>
    /// Turning the collider off stops its trigger and collision events without hiding the mark.
    /// </summary>
    public void EnableCollisions()
    {
        _collider.enabled = true;
    }

    public void DisableCollisions()
    {
        _collider.enabled = false;
    }
    
    public void PressedState()
    {
        _stateAppearance.PressedState();
    }

    public void DefaultState()
    {
        _stateAppearance.DefaultState();
    }
}
