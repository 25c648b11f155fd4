/*
 * Saves and loads any JsonUtility-serializable value as a text file in the platform's persistent
 * data folder. Every method builds its file path through the same rule.
 */
using System.IO;
using UnityEngine;

public static class JsonSaver
{
    public static void Save<T>(T item, string fileName)
    {
        string contents = JsonUtility.ToJson(item);
        File.WriteAllText(GetSavePath(fileName), contents);
    }

    public static T Load<T>(string fileName)
    {
        T item;
        
        try
        {
            string content = File.ReadAllText(GetSavePath(fileName));
            item = JsonUtility.FromJson<T>(content);
        }
        catch (FileNotFoundException exception)
        {
            // A missing save loads as default(T), so callers get empty values instead of an
            // exception; other read or parse errors still propagate.
            item = default;
        }
        
        return item;
    }

    public static string GetSavePath(string fileName) 
        => Application.persistentDataPath + "/" + fileName;

    public static bool IsExistsSave(string fileName)
    {
        return File.Exists(GetSavePath(fileName));
    }
}
