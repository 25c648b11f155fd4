using UnityEngine;

public static class StringTool
{
    /// <summary>
    /// The digit count includes a leading minus sign. Example: 1234567 has 7 characters, giving
    /// "1.234567". Fewer than 7 characters are returned unchanged.
    /// </summary>
    public static string GetShortenStringValue(int value)
    {
        switch (value.ToString().Length)
        {
            case >= 7 and <= 9:
                return value.ToString().Insert(value.ToString().Length - 6, ".");
            case >= 10 and <= 12:
                return value.ToString().Insert(value.ToString().Length - 9, ".");
            case >= 13 and <= 15:
                return value.ToString().Insert(9, ".");
            case >= 16 and <= 18:
                return value.ToString().Insert(12, ".");
            default:
                return value.ToString();
        }
    }
}
