using DG.Tweening;
using UnityEngine;

public class Water : MonoBehaviour
{
    [SerializeField]
    private Renderer _renderer;
    [SerializeField]
    private int _materialIndex;

    [SerializeField]
    private Vector2 _targetOffset;

    [SerializeField]
    private float _speed;

    /// <summary>
    /// Scrolls the material's texture offset to the target at the set speed, over and over.
    /// </summary>
    private void Awake()
    {
        Material material = _renderer.materials[_materialIndex];
        material.DOOffset(_targetOffset, _targetOffset.magnitude / _speed).SetEase(Ease.Linear).SetLoops(-1);
    }
}
