/*
 * Represents one food piece that flies between stacks and parents. It switches its physics layer
 * for stacked, flying and enclosure states, and shows or hides itself through the appear manager.
 * It also follows a sampled jump curve with DOTween. IsBusy stays true from the start of a move
 * until its tween completes. The tween's completion then fires OnMove once, so a caller must set
 * OnMove before the move ends if it wants to hear about it.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FoodInfo : MonoBehaviour
{
    [SerializeField] private FoodType _type;
    [SerializeField] private DroppableItem _droppableItem;
    [SerializeField] private AppearManager _appearManager;
    [Space]
    [SerializeField] private float _flyCollisionEnableDelay;

    public Action<FoodInfo> OnMove;

    public FoodType Type => _type;
    public bool IsBusy { get; private set; }
    public Rigidbody Rigidbody { get; private set; }
    public DroppableItem DroppableItem => _droppableItem;

    private void Awake()
    {
        Rigidbody = GetComponent<Rigidbody>();
        DroppableItem.Init(ItemType.Food);
    }

    public void StackState()
    {
        gameObject.layer = 3;
    }

    public void EnclosureState()
    {
        _appearManager.Disable(0f);
        gameObject.layer = 0;
    }

    public void EnableFlyConditions()
    {
        StartCoroutine(FlyConditions(1f));
    }

    public void Enable(float delay)
    {
        _appearManager.Enable(delay);
    }

    public void Disable(float delay)
    {
        _appearManager.Disable(delay);
    }

    public void MoveFromToOnJumpingCurve(Vector3 from, Vector3 peak, Vector3 to, float duration, float resolution, bool isLocal)
    {
        IsBusy = true;
        // The float resolution is truncated to a sample count, and the start point itself is never
        // sampled: with resolution 4 the samples sit at t = 0.25, 0.5, 0.75 and 1, and the last
        // one equals `to`.
        Vector3[] path = new Vector3[(int)resolution];
        for (int i = 0; i < path.Length; i++)
        {
            float t = (i + 1) / (float)path.Length;
            // The nested Lerp is a quadratic Bezier curve with peak as its control point, so the
            // arc does not pass through peak; at t = 0.5 it reaches 0.25·from + 0.5·peak +
            // 0.25·to.
            path[i] = Vector3.Lerp(Vector3.Lerp(from, peak, t), Vector3.Lerp(peak, to, t), t);
            // Points given in the parent's space are turned into world points for DOPath, so this
            // branch requires a parent.
            if (isLocal) path[i] = transform.parent.TransformPoint(path[i]);
        }

        transform.DOPath(path, duration).OnComplete(() =>
        {
            IsBusy = false;
            // The handler is copied and cleared before it is invoked, so a handler that assigns a
            // new OnMove for the next move keeps it.
            Action<FoodInfo> onMove = OnMove;
            OnMove = null;
            onMove?.Invoke(this);
        });
    }

    public void SetParent(Transform parent, Vector3 localPosition)
    {
        Rigidbody.isKinematic = true;
        transform.SetParent(parent);
        transform.localPosition = localPosition;
    }

    public void SwapParent(Transform parent, int index)
    {
        transform.SetParent(parent, false);
        transform.SetSiblingIndex(index);
    }

    public void Clear()
    {
        OnMove = null;
        gameObject.SetActive(false);
    }

    IEnumerator FlyConditions(float flyDuration)
    {
        gameObject.layer = 3;
        // The piece stays on layer 3 for the fly time minus the delay: with 1 and a 0.2 delay it
        // goes back to layer 0 after 0.8 s.
        yield return WaitHelpers.GetWaitForSeconds(flyDuration - _flyCollisionEnableDelay);
        gameObject.layer = 0;
    }
}
