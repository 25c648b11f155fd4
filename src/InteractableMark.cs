/*
 * Gives inspector events one-call switches for a mark: turning its collider on or off, showing the
 * pressed look by disabling the appearance manager or the default look by enabling it, and showing
 * or hiding a red dot.
 */
using UnityEngine;

public class InteractableMark : MonoBehaviour
{
    [SerializeField] private AppearManager _stateAppearance;
    [SerializeField] private Collider _collider;
    [SerializeField] private GameObject _redDot;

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
        _stateAppearance.Disable(0f);
    }

    public void DefaultState()
    {
        _stateAppearance.Enable(0f);
    }

    public void EnableRedDot()
    {
        _redDot.SetActive(true);
    }

    public void DisableRedDot()
    {
        _redDot.SetActive(false);
    }
}
