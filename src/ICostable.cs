public interface ICostable
{
    int Price { get; }

    void OnPurchased();
    void OnPurchaseFailed();
}
