/*
 * Serves as the base for shop panels. Subclasses build and print presenters and report whether
 * anything can be bought, while this class handles showing, hiding, JSON save and load, and the
 * can-buy particle. Awake subscribes OnBalanceChanged to the wallet and hides the panel, and
 * OnDestroy unsubscribes. Show pops the panel from 1.15 down to normal scale over 0.2 seconds and
 * keeps scrolling disabled for one second.
 */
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

    /// <summary>
    /// Order of entries follows the items; reordering items in the inspector shifts which level
    /// loads into which item.
    /// </summary>
    protected void SaveItemLevels(ShopUpgradeItem[] items, string fileName)
    {
        var upgrades = new JsonShopUpgrade[items.Length];

        for (int i = 0; i < items.Length; i++)
            upgrades[i] = items[i].ShopUpgrade.GetSaveData();

        Save(new JsonShop(upgrades), fileName);
    }

    protected void LoadItemLevels(ShopUpgradeItem[] items, string fileName)
    {
        var data = Load(fileName);

        // A file with no upgrade array leaves every item at its current level.
        if (data.JsonShopUpgrades != null)
        {
            // The loop stops at the shorter array. With 5 items and 3 saved entries, only items 0
            // to 2 load, and items 3 and 4 keep their levels.
            for (int i = 0; i < items.Length && i < data.JsonShopUpgrades.Length; i++)
                items[i].ShopUpgrade.LoadData(data.JsonShopUpgrades[i]);
            Debug.Log("Load");
        }
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.one * 1.15f;
        transform.DOScale(Vector3.one, .2f);
        
        // Scrolling stays off until ScrollRectEnable turns it back on one second later.
        _scrollRect.enabled = false;
        
        StartCoroutine(ScrollRectEnable(1f));
        
        // Presenters are reprinted before the can-buy visual is refreshed, so the visual reflects
        // the new prints.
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
        // The panel starts hidden, but the wallet subscription made just above still calls
        // OnBalanceChanged while it is inactive.
        gameObject.SetActive(false);
    }

    protected void Start()
    {
        // Because Awake deactivates the object, Start runs only after the panel is first
        // activated.
        UpdateCanBuyVisual();
    }

    protected void OnDestroy()
    {
        wallet.BalanceChanged.RemoveListener(OnBalanceChanged);
    }

    protected virtual void OnBalanceChanged()
    {
    }

    protected virtual void UpdateCanBuyVisual()
    {
        _canBuyParticle.SetActive(CanBuySomething());
    }
}
