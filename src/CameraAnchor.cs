/*
 * Attaches the injected player to this object and tweens it to this object's origin; Disable
 * detaches the player to the scene root.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CameraAnchor : MonoBehaviour
{
    [SerializeField] private Transform _anchor;
    [SerializeField, Range(0, 100)] private float _weight;

    [Inject] private Player _player;

    public Transform Anchor => _anchor;
    public float Weight => _weight;

    public void Enable()
    {
        float distance;
        Transform playerTransform;

        playerTransform = _player.transform;
        playerTransform.SetParent(transform);

        distance = Vector3.Distance(transform.position, _player.transform.position);
        // Duration equals distance, so a player 4 units away takes 4 seconds.
        playerTransform.DOLocalMove(Vector3.zero, distance);
    }

    public void Disable()
    {
        _player.transform.SetParent(null);
    }
}
