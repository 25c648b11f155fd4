using UnityEngine;
using UnityEngine.UI;

public class DinoIcon : MonoBehaviour
{
    [SerializeField] private Image _icon;
    [SerializeField] private GameObject _visualHolder;

    public GameObject VisualHolder => _visualHolder;
    public DinosManager.DinoInfo DinoTypeInfo { get; set; }
    public int DinoCount => DinoTypeInfo?.PuchesedCount ?? 0;

    public void Set(Sprite sprite)
    {
        _icon.sprite = sprite;
    }
}
