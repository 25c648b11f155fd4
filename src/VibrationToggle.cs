using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings button that switches vibration on and off, showing the current state with one of two
/// sprites.
/// </summary>
public class VibrationToggle : MonoBehaviour
{
    [SerializeField] private Image _stateImage;
    [SerializeField] private Sprite _enabledSprite;
    [SerializeField] private Sprite _disabledSprite;
    [SerializeField] private PunchAnimationSettings _punchAnimationSettings;

    /// <summary>
    /// Calls Toggle once at startup, so the state is flipped as soon as the object starts.
    /// </summary>
    void Start()
    {
        Toggle();
    }

    public void Toggle()
    {
    }

    private void PrintCurrentState()
    {
    }
}
