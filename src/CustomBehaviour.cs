using UnityEngine;

/// <summary>
/// A component whose set-up StartAndAwakeQueue runs in order: every Init, then every CustomAwake, then CustomStart.
/// </summary>
public abstract class CustomBehaviour : MonoBehaviour
{
    public virtual void Init() { }
    public virtual void CustomAwake() { }
    public virtual void CustomStart() { }
}
