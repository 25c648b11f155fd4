/*
 * Button handler that flips the global vibration setting, shows the matching sprite and punches
 * the icon's scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VibrationToggle : MonoBehaviour
{
    [SerializeField] private Image _stateImage;
    [SerializeField] private Sprite _enabledSprite;
    [SerializeField] private Sprite _disabledSprite;
    [SerializeField] private PunchAnimationSettings _punchAnimationSettings;

    void Start()
    {
        // Syncs the icon with the current setting when the UI starts.
        PrintCurrentState();
    }

    public void Toggle()
    {
        VibrationController.Toggle();
        PrintCurrentState();

        // Finishes any running punch first, so rapid taps don't stack scale offsets on the image.
        _stateImage.transform.DOComplete();
        _stateImage.transform.DOPunchScale(_punchAnimationSettings.Punch, _punchAnimationSettings.Duration,
            _punchAnimationSettings.Vibrato, _punchAnimationSettings.Elasticity);
    }

    private void PrintCurrentState()
    {
        _stateImage.sprite = VibrationController.IsEnabled ? _enabledSprite : _disabledSprite;
    }
}
