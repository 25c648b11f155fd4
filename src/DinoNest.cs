/*
 * Holds one item, usually an egg. CollectItem parents the item to the egg point and tweens it to
 * that point's origin. Grow is a coroutine that waits out the growing time while exposing the
 * elapsed seconds. Take destroys the held item.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Takes an egg from the player and grows it for its time.
/// </summary>
public class DinoNest : MonoBehaviour
{
    [SerializeField] private Transform _eggPoint;
    [SerializeField] private ParticleSystem _particle;
    [SerializeField] private float _pullingDuration;
    [SerializeField] private float _growingTime;

    private GameObject _item;

    public float GrowingTimerEllapsed { get; private set; }

    public void CollectItem(GameObject item)
    {
        // A second collect replaces this reference, so Take destroys only the latest item.
        _item = item;
        item.transform.SetParent(_eggPoint);
        item.transform.DOLocalMove(Vector3.zero, _pullingDuration);
    }

    public void DeactivateParticle()
    {
        _particle.Stop();
    }

    public IEnumerator Grow()
    {
        // Elapsed time restarts at 0 on each call and grows by frame time. With a growing time of
        // 3 s at 60 fps, the loop ends after about 180 frames.
        for (GrowingTimerEllapsed = 0f; GrowingTimerEllapsed < _growingTime; GrowingTimerEllapsed += Time.deltaTime)
            yield return null;
    }

    public void Take()
    {
        Destroy(_item);
        _item = null;
    }
}
