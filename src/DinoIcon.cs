/*
 * Shows a dino type's icon in an Image. Assigning DinoTypeInfo stores the info and swaps in that
 * type's sprite. DinoCount reads the info's purchase count, or 0 while no info is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DinoIcon : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private GameObject _visualHolder;

    private DinosManager.DinoInfo _dinoTypeInfo;

    public GameObject VisualHolder => _visualHolder;
    /// <summary>
    /// Setting the info shows its type's icon.
    /// </summary>
    public DinosManager.DinoInfo DinoTypeInfo
    {
        get => _dinoTypeInfo;
        set
        {
            _dinoTypeInfo = value;
            // A null info throws here, so clear the picture through Set instead.
            Set(value.GetDinoTypeSO.Icon);
        }
    }
    public int DinoCount => DinoTypeInfo?.PuchesedCount ?? 0;

    public void Set(Sprite sprite)
    {
        _icon.sprite = sprite;
    }
}
