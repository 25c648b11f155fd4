/*
 * Keeps an enclosure's satiety value and mirrors it into pooled food objects set on anchor points
 * and into a three-step model level. Awake builds the anchors before any satiety change arrives,
 * whether from LoadInfo or from Update. While the throwing coroutine runs, Update raises satiety
 * each frame up to the top of the range. The coroutine throws the last item from the player's food
 * stack at the drop point, then waits until that item has left the stack. Stopping a throw can
 * also start a one-shot waste particle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

public partial class Enclosure : MonoBehaviour
{
    public UnityAction<Enclosure> OnBought = default;
    public UnityAction OnThrowStarted = default;
    public UnityAction<Enclosure> Fed = default;
    [SerializeField, Header("Food Data")] private FoodPool _foodPool = default;
    [SerializeField] private float _throwPower = default;
    [SerializeField] private int _unlockVisitersRecord;
    [SerializeField] private EnclosureInfoSO _enclosureInfo = default;

    [SerializeField, Header("Key Data")] private string _saveKey;
    [SerializeField] private Buyable _buyable = default;
    [SerializeField] private StandPoints _viewPoints = default;
    [SerializeField] private Transform _foodHelperDropPoint = default;
    [SerializeField] private EnclosureDinoHolder _dinoHolder;

    [SerializeField, Space] private Transform _foodPointsParent = default;
    [SerializeField] private ParticleSystem _foodWasteParticle = default;
    [SerializeField] private EnclosureModel _enclosureModel = default;

    public FoodType FoodType => _foodPool.FoodType;
    public bool HasDinos => _dinoHolder.HasDinos;
    public float FoodPercentage { get; private set; }
    public int DinoAmount => _dinoHolder.DinoAmount;
    public float Satiety { get; private set; }
    public float ThrowingDelay => _enclosureInfo.DelayBetweenThrows;
    public bool IsThrowing => _throwingCoroutine != null;
    public Buyable Buyable => _buyable;
    public StandPoints ViewPoints => _viewPoints;
    public EnclosureInfoSO Info => _enclosureInfo;
    public Vector2 DropMoneyAmount => Info.DropMoneyAmount;
    public Vector2 WatchTime => Info.WathTime;
    public int UnlockVisitersRecord => _unlockVisitersRecord;
    public EnclosureDinoHolder DinoHolder => _dinoHolder;
    public string SaveKey => _saveKey;
    public Transform FoodHelperDropPoint => _foodHelperDropPoint;

    private List<Transform> _foodPoints = new List<Transform>();
    private List<Transform> _foodLevelPoints = new List<Transform>();
    [Inject]
    private Player _player;
    private List<FoodInfo> _currentFoods = new List<FoodInfo>();

    private Coroutine _throwingCoroutine;
    private Coroutine _offWasteCoroutine;
    private float _delayBetweenThrows;
    private bool _isWasting;

    /// <summary>
    /// Satiety is stored as given, with no clamping. The food objects, percentage and level are
    /// then rebuilt from it, and Fed subscribers are told.
    /// </summary>
    public void ChangeSatiety(float newSatiety)
    {
        Satiety = newSatiety;
        UpdateFood();
        Fed?.Invoke(this);
    }

    public void Purchase()
    {
        _buyable.IsPurchased = true;
        _enclosureModel.SetUnlocked();
        gameObject.SetActive(true);
    }

    public void StartThrowing()
    {
        StartThrowing(_player.PlayerFoodStacker, _player.FoodThrower);
    }

    public void StartThrowing(FoodStacker playerFoodStacker, FoodThrower foodThrower)
    {
        // This guard means OnThrowStarted fires only when a new coroutine actually starts: no
        // second run, and none without dinos or with an empty stack.
        if (IsThrowing == true || HasDinos == false || playerFoodStacker.ActiveFoods.Count == 0)
        {
            return;
        }
        _throwingCoroutine = StartCoroutine(Throwing(playerFoodStacker, foodThrower));
        OnThrowStarted?.Invoke();
    }

    public void StopThrowing()
    {
        if(IsThrowing == false)
        {
            return;
        }

        // _isWasting stops the particle being restarted while an earlier OffWaste run is still
        // playing it.
        if(_isWasting == false && _foodWasteParticle != null)
        {
            _offWasteCoroutine = StartCoroutine(OffWaste());
        }

        StopCoroutine(_throwingCoroutine);
        _throwingCoroutine = null;
    }

    public void InitializeComponents()
    {
        _delayBetweenThrows = ThrowingDelay;
        // For Transform, GetComponentsInChildren also returns _foodPointsParent itself, so that
        // object gets an anchor too.
        _foodPointsParent.GetComponentsInChildren(_foodPoints);
        Vector2 satietyDiapasone = Info.SatieteDiapasone;
        int foodPointsCount = _foodPoints.Count;
        // This is the satiety span per point. For example, a range of (0,100) with 10 points gives
        // 10.
        float foodAmountValue = (satietyDiapasone.y - satietyDiapasone.x) / foodPointsCount;

        Transform tmpTransform;
        for (int i = 0; i < foodPointsCount; i++)
        {
            // Each found point is swapped for a new empty object with the same pose and parent.
            // Food placement then works on plain anchors, not on the original objects.
            tmpTransform = new GameObject().transform;
            tmpTransform.position = _foodPoints[i].transform.position;
            tmpTransform.rotation = _foodPoints[i].transform.rotation;
            tmpTransform.parent = _foodPoints[i].transform.parent;
            _foodPoints[i] = tmpTransform;

            // With 10 per point, i=0 gives index 0 and adds one entry. i=1 gives index 10 and
            // fills entries 1 to 10 with the second anchor. Each satiety step therefore maps to
            // the anchor reached at that step.
            int index = (int)(i * foodAmountValue);
            while (index >= _foodLevelPoints.Count)
            {
                _foodLevelPoints.Add(tmpTransform);
            }
        }
    }

    private void Awake()
    {
        InitializeComponents();
        // The listener is attached only after the anchors exist, so BoughtHandler never runs on
        // unbuilt points.
        _buyable.Purchased.AddListener(BoughtHandler);
    }

    public void LoadInfo(JsonEnclosure jsonEnclosure)
    {
        ChangeSatiety(jsonEnclosure.Satiety);
    }

    private void BoughtHandler()
    {
        // The handler unsubscribes itself, so one enclosure raises OnBought at most once.
        _buyable.Purchased.RemoveListener(BoughtHandler);
        OnBought?.Invoke(this);
        StartCoroutine(AdjustBuyAnimation());
    }

    private IEnumerator AdjustBuyAnimation()
    {
        _enclosureModel.AdjustBuyAnimation();
        // After a 0.1 s wait, the anchors and level are reset once the buy animation has been
        // adjusted.
        yield return new WaitForSeconds(0.1f);
        UpdateVisualState();
    }

    private void Update()
    {
        if(IsThrowing == false)
        {
            return;
        }

        if (Satiety < _enclosureInfo.SatieteDiapasone.y)
        {
            // The increase is SatietyReplenishment times the frame time. For example, 5 per second
            // at 0.02 s adds 0.1, and Mathf.Min caps the result at the range maximum.
            ChangeSatiety(
                Mathf.Min(
                    Satiety + _enclosureInfo.SatietyReplenishment * Time.deltaTime,
                    _enclosureInfo.SatieteDiapasone.y));
        }
    }

    private void UpdateFood()
    { 
        // The wanted food count is the satiety above the minimum divided by SatietyToSpawnFood,
        // with the fraction cut off. For example, a minimum of 0, satiety 25 and a step of 10 give
        // 2. A negative result is raised to 0.
        int currentFoodsCount = (int)((Satiety - _enclosureInfo.SatieteDiapasone.x) / _enclosureInfo.SatietyToSpawnFood);
        currentFoodsCount = Mathf.Max(currentFoodsCount, 0);
        if (currentFoodsCount < _currentFoods.Count)
        {
            while (currentFoodsCount < _currentFoods.Count)
            {
                // Surplus food is taken from the end of the list, so the most recently placed
                // items vanish first.
                _currentFoods[^1].gameObject.SetActive(false);
                _currentFoods.RemoveAt(_currentFoods.Count - 1);
            }
        }
        else
        {
            while (currentFoodsCount > _currentFoods.Count)
            {
                CreateFood();
            }
        }

        UpdateFoodPercentege();
        UpdateVisualLevel();
        // The player's stacker is refreshed after every change, including changes made while
        // throwing.
        _player.PlayerFoodStacker.UpdateFood();
    }

    public void UpdateVisualState()
    {
        UpdateFoodStackPoints();
        UpdateVisualLevel();
    }

    private void UpdateFoodPercentege()
    {
        // This maps the minimum to 0 and the maximum to 1. For example, a range of (20,120) with
        // satiety 70 gives 0.5. A range with equal ends divides by zero.
        FoodPercentage = (Satiety - Info.SatieteDiapasone.x) / (Info.SatieteDiapasone.y - Info.SatieteDiapasone.x);
    }

    private void UpdateVisualLevel()
    {
        // At 0.9 or more the level is 3, from 0.5 up to that it is 2, and anything lower is 1. For
        // example, 0.5 gives level 2.
        if (FoodPercentage >= 0.9f)
        {
            _enclosureModel.UpdateLevel(3);
        }
        else if (FoodPercentage >= 0.5f)
        {
            _enclosureModel.UpdateLevel(2);
        }
        else
        {
            _enclosureModel.UpdateLevel(1);
        }
    }

    private void UpdateFoodStackPoints()
    {
        // Each anchor goes back to its parent's origin with no local rotation.
        for (int i = 0; i < _foodPoints.Count; i++)
        {
            _foodPoints[i].localPosition = Vector3.zero;
            _foodPoints[i].transform.localRotation = Quaternion.identity;
        }

    }

    private IEnumerator Throwing(FoodStacker foodStacker, FoodThrower foodThrower)
    {
        // Dinos are checked only here, so a run that has started continues even if the dinos
        // leave.
        if(_dinoHolder.HasDinos == false)
        {
            yield break;
        }

        var delay = new WaitForSeconds(_delayBetweenThrows);
        while (foodStacker.ActiveFoods.Count > 0)
        {
            yield return delay;
            FoodInfo food = foodStacker.ActiveFoods[^1];
            foodThrower.Throw(Vector3.zero, _foodHelperDropPoint, food.Type);
            // The next throw waits until the thrown item has left the stack, so one item is never
            // thrown twice.
            while (foodStacker.ActiveFoods.Contains(food))
            {
                yield return null;
            }
        }

        // The handle is cleared when the stack runs out, so IsThrowing turns false without a call
        // to StopThrowing.
        _throwingCoroutine = null;
    }

    private IEnumerator OffWaste()
    {
        _isWasting = true;
        _foodWasteParticle.Play();
        // The particle plays for its main duration, is stopped, and then has to finish fully
        // before another waste effect may start.
        yield return new WaitForSeconds(_foodWasteParticle.main.duration);
        _foodWasteParticle.Stop();
        yield return new WaitUntil(() => _foodWasteParticle.isStopped == true);
        _isWasting = false;
        _offWasteCoroutine = null;
    }

    private void CreateFood()
    {
        var food = _foodPool.GetFood();

        _currentFoods.Add(food);

        // Food beyond the anchor count is detached to the scene root and placed at the first
        // anchor's world position.
        if(_currentFoods.Count > _foodPoints.Count)
        {
            food.transform.SetParent(null);
            food.transform.position = _foodPoints[0].position;
            return;
        }

        // Otherwise the n-th food takes the n-th anchor's parent, local position and local
        // rotation.
        var foodPoint = _foodPoints[_currentFoods.Count - 1];
        var rotation = foodPoint.transform.localRotation;
        food.transform.SetParent(foodPoint.parent);
        food.transform.localPosition = foodPoint.localPosition;
        food.transform.localRotation = rotation;
    }
}
