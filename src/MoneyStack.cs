/*
 * Keeps a pile of money wads laid on the child points of _pointsParent and passes them to a
 * MoneyPicker. Add jumps a wad onto the point indexed by the running MoneyAmount total, and
 * StartPicking runs a coroutine that moves the top wad, the last in _wadOfMonies, to the picker
 * one at a time. A wad leaves the list through OnPicked, which Init hooks to the picker's
 * WadPicked event, so Init must run after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class MoneyStack : MonoBehaviour
{
    [SerializeField] private MoneyPicker _playerMoneyPicker;
    [SerializeField] private Transform _pointsParent;
    [SerializeField] private float _wadPickDelay;
    [SerializeField, Header("Add Wad Settings")] private float _jumpHeight;
    [SerializeField] private float _duration;
    
    private List<WadOfMoney> _wadOfMonies;
    private List<Transform> _stackPoints;
    private Coroutine _pickCoroutine;
    /// <summary>
    /// Index of the top stack point. AddMoney raises it to the running MoneyAmount total, and each
    /// picked wad lowers it by its own amount; only points below it are shown.
    /// </summary>
    private int _stackPointIndex;

    public UnityEvent Picked;
    
    /// <summary>
    /// Sums MoneyAmount, so the total is what the player gets for the whole stack.
    /// </summary>
    public int AllMoneyAmount
    {
        get
        {
            int amount = 0;

            foreach (WadOfMoney wadOfMoney in _wadOfMonies)
                amount += wadOfMoney.MoneyAmount;

            return amount;
        }
    }

    /// <summary>
    /// Returns the live list, not a copy; PlayerMoneyPicker reads its last entry as the top wad.
    /// </summary>
    public List<WadOfMoney> WadOfMonies => _wadOfMonies;

    public void Clear()
    {
        _wadOfMonies.Clear();
    }

    public void Delete(WadOfMoney money)
    {
        _wadOfMonies.Remove(money);
    }

    /// <summary>
    /// Saves only each wad's MoneyAmount, in list order; positions and _stackPointIndex are not
    /// kept.
    /// </summary>
    public JsonMoneyStack GetSaveData()
    {
        JsonMoneyStack jsonMoneyStack = new JsonMoneyStack(_wadOfMonies.Select(x => new JsonMoney(x.MoneyAmount)).ToArray());
        return jsonMoneyStack;
    }

    public void Load(JsonMoneyStack jsonMoneyStack, WadOfMoneyPool poolFromLoad)
    {
        Clear();
        List<WadOfMoney> wadOfMonies = jsonMoneyStack.GetWadOfMonies(poolFromLoad);
        // Ascending by MoneyAmount, so smaller wads are paid first.
        wadOfMonies = wadOfMonies.OrderBy(x => x.MoneyAmount).ToList();

        // Load itself does not add these wads to _wadOfMonies; each goes straight to the picker's
        // Pick instead.
        foreach (WadOfMoney wadOfMoney in wadOfMonies)
        {
            _playerMoneyPicker.Pick(wadOfMoney);
        }
        
        StopPicking();
    }

    /// <summary>
    /// Needs Awake to have created _stackPoints. Points are taken in the child order of
    /// _pointsParent at this moment, so wads that AddMoney later parents under _pointsParent do not
    /// become points.
    /// </summary>
    public void Init(MoneyPicker moneyPicker)
    {
        foreach (Transform pickPoint in _pointsParent)
            _stackPoints.Add(pickPoint);
        
        _playerMoneyPicker = moneyPicker;

        _playerMoneyPicker.WadPicked.AddListener(OnPicked);
    }

    private void Awake()
    {
        _stackPoints = new List<Transform>();
        _wadOfMonies = new List<WadOfMoney>();
    }

    private void UpdatePoints()
    {
        foreach (Transform pickPoint in _stackPoints)
            pickPoint.gameObject.SetActive(false);

        // Shows points 0 to _stackPointIndex - 1, e.g. index 5 shows points 0 to 4 and hides the
        // rest.
        for (int i = 0; i < _stackPointIndex; i++)
            _stackPoints[i].gameObject.SetActive(true);
    }

    private void OnPicked(WadOfMoney money)
    {
        _wadOfMonies.Remove(money);
    }

    public void StartPicking()
    {
        // Stops the previous loop first, so two loops started here never run at once.
        if (_pickCoroutine != null)
            StopCoroutine(_pickCoroutine);
        
        _pickCoroutine = StartCoroutine(Pick());
    }

    public void StopPicking()
    {
        if (_pickCoroutine != null)
            StopCoroutine(_pickCoroutine);
    }
    
    /// <summary>
    /// The returned coroutine ends once the jump has finished and Picked has been raised, so
    /// callers can yield on it.
    /// </summary>
    public Coroutine Add(WadOfMoney money)
    {
        return StartCoroutine(AddMoney(money));
    }
    
    /// <summary>
    /// Adds the wad at the end of the list, so the last wad is always the top of the stack.
    /// </summary>
    private IEnumerator AddMoney(WadOfMoney money)
    {
        _wadOfMonies.Add(money);
        
        // The target point is the running sum of MoneyAmount up to and including this wad, e.g.
        // amounts 2 and 3 give index 5. It needs more stack points than that sum or indexing
        // throws.
        int wadIndexObPoint = _wadOfMonies.IndexOf(money);
        
        int pointIndexByWadIndex = 0;

        for (int wad = 0; wad <= wadIndexObPoint; wad++)
        {
            pointIndexByWadIndex += _wadOfMonies[wad].MoneyAmount;
        }
        
        // Only ever raises the index, e.g. a total of 5 while the index is already 7 leaves it at
        // 7.
        if (_stackPointIndex < pointIndexByWadIndex)
        {
            _stackPointIndex = pointIndexByWadIndex;
        }
        
        UpdatePoints();

        Transform currentPoint = GetCurrentStackPoint();
        
        money.transform.SetParent(_pointsParent);
        
        money.transform.position = transform.position;
        
        Sequence sequence = DOTween.Sequence();

        sequence.Append(money.transform.DOJump(currentPoint.position, _jumpHeight, 1, _duration));
        sequence.Join(money.transform.DORotate(currentPoint.eulerAngles, _duration));

        yield return sequence.WaitForCompletion();
        
        Picked?.Invoke();
    }

    private Transform GetCurrentStackPoint()
    {
        return _stackPoints[_stackPointIndex];
    }

    private IEnumerator Pick()
    {
        WaitForSeconds pickDelay = new WaitForSeconds(_wadPickDelay);
        
        // Takes the last wad each round. That wad must leave the list during Pick(money), through
        // OnPicked, or the loop comes back to the same wad.
        while (_wadOfMonies.Count > 0)
        {
            yield return Pick(_wadOfMonies[_wadOfMonies.Count - 1]);
            yield return pickDelay;
        }
    }

    private IEnumerator Pick(WadOfMoney money)
    {
        // A disabled collider marks the wad as in flight, and PlayerMoneyPicker.TryPickFrom skips
        // a top wad whose collider is off.
        money.GetComponent<Collider>().enabled = false;
        money.transform.SetParent(_playerMoneyPicker.transform);
        
        Sequence sequence = DOTween.Sequence();
        
        sequence.Append(money.transform.DOMove(_playerMoneyPicker.transform.position, _duration));
        sequence.Join(money.transform.DORotate(_playerMoneyPicker.transform.eulerAngles, _duration));

        yield return sequence.WaitForCompletion();
        
        // Hands the wad over only after the move ends; PlayerMoneyPicker.Pick raises WadPicked
        // here, which removes the wad from the list.
        _playerMoneyPicker.Pick(money);

        // Lowers the top of the stack by the same MoneyAmount that raised it when the wad was added.
        _stackPointIndex -= money.MoneyAmount;
        
        UpdatePoints();
    }
}
