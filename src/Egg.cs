using DG.Tweening;
using UnityEngine;

/// <summary>
/// An egg of one dino type: thrown into the park, picked up by the player who walks onto it.
/// </summary>
public class Egg : MonoBehaviour
{
    [SerializeField] private Collider _collider;
    [SerializeField] private Vector3 _throwOffset;
    [SerializeField] private float _throwDuration;

    public DinoTypeSO type { get; private set; }
    public Collider Collider => _collider;

    public void InitDinoType(DinoTypeSO dinoTypeSo)
    {
        type = dinoTypeSo;
    }

    public void Throw()
    {
        transform.DOJump(transform.position + _throwOffset, 1f, 1, _throwDuration);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out Player player) && player.EggHolder.CurrentEgg == null)
            player.EggHolder.Add(this);
    }
}
