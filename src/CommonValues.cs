/// <summary>
/// Holds a shared half-second delay for starting food choice.
/// </summary>
public static class CommonValues
{
    public const float StartFoodChoiceDelay = 0.5f;
}
