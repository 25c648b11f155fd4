/// <summary>
/// Wraps the balance in one field so JsonUtility can write and read it.
/// </summary>
[System.Serializable]
public struct JsonMoney
{
    public int MoneyAmount;

    public JsonMoney(int moneyAmount)
    {
        MoneyAmount = moneyAmount;
    }
}
