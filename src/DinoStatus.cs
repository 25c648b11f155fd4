/// <summary>
/// Chooses whether a lookup accepts any offered type or only one already bought.
/// </summary>
public enum DinoStatus
{
    Available,
    Owned
}
