using UnityEngine;

public abstract class AppearManager : MonoBehaviour
{
    [Header("If empty, shows instantly and do not animates")]
    [SerializeField] protected AnimationCurve _appearingCurve;
    [SerializeField] protected float _appearingDuration;

    [Header("If empty, hides instantly and do not animates")]
    [SerializeField] protected AnimationCurve _disappearingCurve;
    [SerializeField] protected float _disappearingDuration;

    private bool _initialized;

    public virtual void Enable(float delay) { }
    public virtual void Disable(float delay) { }
    protected virtual void Initialize() { }

    /// <summary>
    /// Runs once, on load or on the first Enable or Disable if that comes first, so subclasses
    /// record their shown state before any Enable or Disable call.
    /// </summary>
    private void Awake()
    {
        InitializeOnce();
    }

    protected void InitializeOnce()
    {
        if (_initialized)
            return;

        _initialized = true;
        Initialize();
    }
}
