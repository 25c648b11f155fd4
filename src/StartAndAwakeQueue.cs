/*
 * Drives the CustomBehaviour components on this object and its children in phases: Init on all of
 * them, then CustomAwake on all of them during Awake, then CustomStart on all of them during
 * Start.
 */
using UnityEngine;

public class StartAndAwakeQueue : MonoBehaviour
{
    private CustomBehaviour[] _initializers;
    
    private void Awake()
    {
        // Collected once, so components added after Awake are not in the list that Start uses.
        _initializers = GetComponentsInChildren<CustomBehaviour>();

        foreach (CustomBehaviour initializer in _initializers)
        {
            initializer.Init();
        }

        // A separate loop, so every Init finishes before any CustomAwake runs.
        foreach (CustomBehaviour initializer in _initializers)
        {
            initializer.CustomAwake();
        }
    }

    private void Start()
    {
        foreach (CustomBehaviour initializer in _initializers)
        {
            initializer.CustomStart();
        }
    }
}
