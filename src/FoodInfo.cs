using System.Collections;
using UnityEngine;

/// <summary>
/// Food piece that switches between a stacked, enclosed and flying collision layer and fades in or
/// out through its appear manager.
/// </summary>
public class FoodInfo : MonoBehaviour
{
    [SerializeField] private FoodType _type;
    [SerializeField] private DroppableItem _droppableItem;
    [SerializeField] private AppearManager _appearManager;
    [Space]
    [SerializeField] private float _flyCollisionEnableDelay;

    public FoodType Type => _type;
    public Rigidbody Rigidbody { get; private set; }
    public DroppableItem DroppableItem => _droppableItem;

    private void Awake()
    {
        Rigidbody = GetComponent<Rigidbody>();
        DroppableItem.Init(ItemType.Food);
    }

    public void StackState()
    {
        _appearManager.AddEffect(EffectType.Scale, new(Vector3.zero, 0, true, AppearType.HotPot));
        gameObject.layer = 3;
    }

    public void EnclosureState()
    {
        _appearManager.MoveTo(AppearType.HotPot);
        gameObject.layer = 0;
    }

    public void EnableFlyConditions()
    {
        StartCoroutine(FlyConditions(1f));
    }

    public void Enable(float delay)
    {
        _appearManager.MoveTo(AppearType.Main, left: false, delay);
    }

    public void Disable(float delay)
    {
        _appearManager.MoveTo(AppearType.Destroy, left: false, delay);
    }

    /// <summary>
    /// Keeps the piece on layer 3 for flyDuration minus _flyCollisionEnableDelay, then back on
    /// layer 0; with 1 second and a delay of 0.3 that is 0.7 seconds.
    /// </summary>
    IEnumerator FlyConditions(float flyDuration)
    {
        gameObject.layer = 3;
        YieldInstruction wfs = WaitHelpers.GetWaitForSeconds(flyDuration - _flyCollisionEnableDelay);
        yield return wfs;
        gameObject.layer = 0;
    }
}
