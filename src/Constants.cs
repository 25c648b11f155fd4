/// <summary>
/// Groups preference key names, such as the materials quality key.
/// </summary>
public static class Constants
{
    public static class PrefsKeys
    {
        public const string MaterialsQuality = "materials_quality";
    }
}
