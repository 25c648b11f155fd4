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
    /// Awake is empty, so the fields set up here have no effect at runtime.
    /// </summary>
    private void Awake()
    {
    }
}
