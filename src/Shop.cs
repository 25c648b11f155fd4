using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class Shop : MonoBehaviour
{
    public UnityAction HideRequest;

    [SerializeField] protected WalletSO wallet;
    [SerializeField] private GameObject _canBuyParticle;
    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private GameObject _markerCanBuyPoint;
    [SerializeField] protected Transform presentersParent;

    public abstract bool CanBeOpened { get; }

    public abstract bool CanBuySomething();
    public abstract void CreateUpgradePresenters();
    public abstract void PrintPresenters();

    public void Save(JsonShop jsonShop, string fileName)
    {
        JsonSaver.Save(jsonShop, fileName);
    }

    public JsonShop Load(string fileName)
    {
        return JsonSaver.Load<JsonShop>(fileName);
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        // Starts at 115% size and tweens to full size over 0.2 seconds.
        transform.localScale = Vector3.one * 1.15f;
        transform.DOScale(Vector3.one, .2f);
        
        // Scrolling stays off for one second after opening, then is re-enabled.
        _scrollRect.enabled = false;
        
        StartCoroutine(ScrollRectEnable(1f));
        
        PrintPresenters();
        UpdateCanBuyVisual();
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    private IEnumerator ScrollRectEnable(float delay)
    {
        yield return new WaitForSeconds(delay);
        _scrollRect.enabled = true;
    }

    protected void Awake()
    {
        wallet.BalanceChanged.AddListener(OnBalanceChanged);
        // Subscribes before deactivating, so balance changes still reach OnBalanceChanged while
        // the shop is hidden.
        gameObject.SetActive(false);
    }

    protected void Start()
    {
        UpdateCanBuyVisual();
    }

    protected virtual void OnBalanceChanged()
    {
    }

    protected virtual void UpdateCanBuyVisual()
    {
        _canBuyParticle.SetActive(CanBuySomething());
    }
}
