using Zenject;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class Mood
{
    [SerializeField] private Sprite _icon;
    [SerializeField] private Sprite[] _emoji;
    [SerializeField] private float _satietyPercent;
    [SerializeField] private float _visiterModifier;

    public Sprite Icon => _icon;
    public float SatietyPercent => _satietyPercent;
    public float VisiterModifier => _visiterModifier;
    public Sprite[] Emoji => _emoji;
}

public class MoodController : MonoBehaviour
{
    public UnityEvent MoodChanged;

    [SerializeField] private Mood[] _availableMoods;

    [Inject] private AverageSatietyCounter _averageSatietyCounter;

    private int _currentMoodIndex;

    public Mood CurrentMood => _availableMoods[_currentMoodIndex];
    public int CurrentMoodIndex => _currentMoodIndex;

    private void Awake()
    {
        CheckCurrentMoodActual();
        _averageSatietyCounter.OnSatietyChanged += CheckCurrentMoodActual;
    }

    /// <summary>
    /// Fires MoodChanged only when the index differs, so index 0 at start raises no event.
    /// </summary>
    private void CheckCurrentMoodActual()
    {
        int index = GetActualMoodIndex();

        if(index != _currentMoodIndex)
            ChangeCurrentMood(index);
    }

    /// <summary>
    /// Moods must be ordered by rising SatietyPercent: the first whose threshold is at least the
    /// average satiety in percent wins, e.g. thresholds 30, 60, 100 with satiety 45 give index 1. Above every
    /// threshold the last mood is used.
    /// </summary>
    private int GetActualMoodIndex()
    {
        for (int i = 0; i < _availableMoods.Length; i++)
        {
            if (_availableMoods[i].SatietyPercent >= _averageSatietyCounter.Satiety * 100f)
                return i;
        }
        return _availableMoods.Length - 1;
    }

    private void ChangeCurrentMood(int index)
    {
        _currentMoodIndex = index;
        MoodChanged?.Invoke();
    }
}
