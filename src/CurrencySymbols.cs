/// <summary>
/// Holds the dollar sign as a constant for money text.
/// </summary>
public static class CurrencySymbols
{
    public const string Dollar = "$";
}
