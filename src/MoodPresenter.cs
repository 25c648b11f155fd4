/*
 * Shows the current mood's icon from the injected MoodController and shakes this object's position
 * each time the controller raises MoodChanged.
 */
using Zenject;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MoodPresenter : MonoBehaviour
{
    [SerializeField] private Image _moodIcon;

    [Header("Animation"), SerializeField] private float _strength;
    [SerializeField] private float _duration;

    [Inject] private MoodController _moodController;

    private void Awake()
    {
        // Sets the icon once at startup, because MoodChanged is raised only when the mood index
        // actually changes.
        UpdateMoodInfo();

        _moodController.MoodChanged.AddListener(UpdateMoodInfo);
        _moodController.MoodChanged.AddListener(PlayChangedAnimation);
    }

    private void UpdateMoodInfo()
    {
        _moodIcon.sprite = _moodController.CurrentMood.Icon;
    }

    private void PlayChangedAnimation()
    {
        transform.DOShakePosition(_duration, _strength);
    }
}
