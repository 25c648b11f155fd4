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
        // Index 0 is meat, 1 fish and 2 grass. Any other index leaves the marker sprite unchanged.
        switch ((int)_enclosure.FoodType)
        {
            case 0:
                _marker.SetSprite(_meatSprite);
                break;
            case 1:
                _marker.SetSprite(_fishSprite);
                break;
            case 2:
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
