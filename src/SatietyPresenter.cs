/*
 * Shows an enclosure's satiety as a number and a progress bar, with an icon chosen once from its
 * food type. Each frame Update swaps to the alert color and alert icon while satiety is at or
 * below _alertValue; with _alertValue 20, a satiety of exactly 20 already alerts.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SatietyPresenter : TextCounter
{
    [SerializeField][Space] private Enclosure _enclosure;
    [SerializeField] private ProgressBarView _progressBarView;
    [SerializeField][Space] private Sprite _meatSprite;
    [SerializeField] private Sprite _fishSprite;
    [SerializeField] private Sprite _grassSprite;
    [SerializeField] private Image _foodIcon;
    [SerializeField] [Space] private float _alertValue;
    [SerializeField] private Image _alertIcon;
    [SerializeField] private Color _alertTextColor;

    private Color _defaultColor;

    protected override void Awake()
    {
        base.Awake();
        
        // Captured before Update first recolors the text, so the starting color can be restored
        // when satiety rises above the alert value.
        _defaultColor = textField.color;
        
        SetActualIcon();
    }

    private void Start()
    {
        UpdateVisual();
    }

    public void UpdateVisual()
    {
        // The text value goes through Mathf.RoundToInt, which sends halves to the even number: a
        // satiety of 12.5 shows as 12.
        _progressBarView.PrintProgress(_enclosure.FoodPercentage);
        // Update recolors the text each frame from the satiety level.
        SetTextInternal(textField.color, Mathf.RoundToInt(_enclosure.Satiety));
    }

    private void Update()
    {
        if (_enclosure.Satiety > _alertValue)
        {
            textField.color = _defaultColor;

            _foodIcon.gameObject.SetActive(true);

            _alertIcon.gameObject.SetActive(false);
            
            return;
        }

        textField.color = _alertTextColor;

        _foodIcon.gameObject.SetActive(false);

        _alertIcon.gameObject.SetActive(true);
    }

    private void SetActualIcon()
    {
        // A food type not listed here leaves whatever sprite the image already had.
        switch(_enclosure.FoodType)
        {
            case FoodType.Meat:
                _foodIcon.sprite = _meatSprite;
                break;

            case FoodType.Fish:
                _foodIcon.sprite = _fishSprite;
                break;

            case FoodType.Grass:
                _foodIcon.sprite = _grassSprite;
                break;
        }
    }
}
