/// <summary>
/// Lists item kinds, of which Food is the only value.
/// </summary>
public enum ItemType
{
    Food
}
