/*
 * Exposes an inspector-set price and purchased flag through ICostable, and raises the Purchased
 * event when OnPurchased is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class Buyable : MonoBehaviour, ICostable
{
    public UnityEvent Purchased;

    [SerializeField] private int _price;
    [SerializeField] private bool _isPurchased;

    public int Price => _price;
    public bool IsPurchased { get => _isPurchased; set => _isPurchased = value; }

    public void OnPurchased()
    {
        Purchased?.Invoke();
    }

    public void OnPurchaseFailed() { }
}
