/// <summary>
/// Keeps one static counter, ItemRewarded, writable from anywhere.
/// </summary>
public static class Current
{
    public static int ItemRewarded;
}
