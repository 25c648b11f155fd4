/// <summary>
/// Names the four food kinds that pools and stackers tell apart.
/// </summary>
public enum FoodType
{
    Meat,
    Fish,
    Grass,
    Badge
}
