/// <summary>
/// The purchase counts of the dino types, wrapped in a struct as JsonEnclosures wraps its list for JsonUtility.
/// </summary>
[System.Serializable]
public struct JsonDinoInfos
{
    public JsonDinos[] Dinos;

    public JsonDinoInfos(JsonDinos[] dinos)
        => Dinos = dinos;
}
