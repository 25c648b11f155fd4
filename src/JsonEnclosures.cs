/*
 * Wraps the enclosure array in a struct, because JsonUtility cannot serialize a bare top-level
 * array.
 */
using UnityEngine;

[System.Serializable]
public struct JsonEnclosures
{
    public JsonEnclosure[] JsonEnclosureInfos;

    public JsonEnclosures(JsonEnclosure[] jsonEnclosureInfos)
        => JsonEnclosureInfos = jsonEnclosureInfos;
}
