using UnityEngine;
using UnityEngine.UI;

public class EnclosureMarker : MonoBehaviour
{
    [SerializeField] private Enclosure _enclosure;
    [SerializeField] private Sprite _meatSprite;
    [SerializeField] private Sprite _fishSprite;
    [SerializeField] private Sprite _grassSprite;
    [SerializeField] private WorldMarker _marker;
    [Space]
    [SerializeField] private Image _allert;
    [SerializeField] private float _alertSatiety;

    private void Awake()
    {
    }

    private void Start()
    {
        SetActualIcon();
    }

    private void SetActualIcon()
    {
        // Any other food type leaves the marker sprite unchanged.
        switch (_enclosure.FoodType)
        {
            case FoodType.Meat:
                _marker.SetSprite(_meatSprite);
                break;
            case FoodType.Fish:
                _marker.SetSprite(_fishSprite);
                break;
            case FoodType.Grass:
                _marker.SetSprite(_grassSprite);
                break;
        }
    }

    private void Update()
    {
        // _alertSatiety is a percentage of the maximum satiety. The warning shows at or below it and is
        // rechecked every frame.
        _allert.enabled = (_enclosure.Satiety / _enclosure.Info.SatieteDiapasone.y * 100f <= _alertSatiety);
    }
}
