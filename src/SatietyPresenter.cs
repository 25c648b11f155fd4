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
        
        _defaultColor = Text.color;
        
        // The icon is picked once from the enclosure type; a type outside the three cases keeps
        // the Image's current sprite.
        SetActualIcon();
    }

    private void Start()
    {
        _progressBarView.SetValue(_enclosure.SatietyLevel);
        // Text starts at 0 with the default color; Update recolors it each frame from the satiety
        // level.
        SetTextInternal(_defaultColor, 0);
    }

    private void Update()
    {
        // Satiety equal to _alertValue already counts as low and shows the alert icon instead of
        // the food icon.
        if (_enclosure.SatietyLevel > _alertValue)
        {
            Text.color = _defaultColor;

            _foodIcon.gameObject.SetActive(true);

            _alertIcon.gameObject.SetActive(false);
            
            return;
        }

        Text.color = _alertTextColor;

        _foodIcon.gameObject.SetActive(false);

        _alertIcon.gameObject.SetActive(true);
    }

    private void SetActualIcon()
    {
        switch(_enclosure.Type)
        {
            case EnclosureType.Carnivore:
                _foodIcon.sprite = _meatSprite;
                break;

            case EnclosureType.Herbivore:
                _foodIcon.sprite = _fishSprite;
                break;

            case EnclosureType.Triceratops:
                _foodIcon.sprite = _grassSprite;
                break;
        }
    }
}
