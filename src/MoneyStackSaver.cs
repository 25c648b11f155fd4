/*
 * Persists the money stack as JSON in a file under Application.persistentDataPath. Start restores
 * it through MoneyStack.Load with wads from the pool, and each pause change and quit writes it
 * again.
 */
using System.IO;
using UnityEngine;

public class MoneyStackSaver : MonoBehaviour
{
    private const string SAVE_FILE_NAME = "Money Stack";


    [SerializeField] private MoneyStack _moneyStack;
    [SerializeField] private WadOfMoneyPool _wadOfMoneyPool;

    private void Start()
    {
        Load();
    }

    public void Save()
    {
        string path = Application.persistentDataPath + @"/" + SAVE_FILE_NAME;
        // FileMode.Create replaces any earlier save file entirely.
        FileStream fileStream = new FileStream(path, FileMode.Create);

        JsonMoneyStack jsonMoneyStack = _moneyStack.GetSaveData();

        StreamWriter writer = new StreamWriter(fileStream);

        writer.WriteLine(JsonUtility.ToJson(jsonMoneyStack));
        writer.Close();

        fileStream.Close();
    }

    public void Load()
    {
        string path = Application.persistentDataPath + @"/" + SAVE_FILE_NAME;

        // With no save file yet, nothing is loaded and the stack keeps its current state.
        if (!File.Exists(path))
            return;

        using FileStream fileStream = new FileStream(path, FileMode.Open);

        StreamReader reader = new StreamReader(fileStream);
        string fromJson = reader.ReadToEnd();

        JsonMoneyStack jsonMoneyStack = JsonUtility.FromJson<JsonMoneyStack>(fromJson);
        _moneyStack.Load(jsonMoneyStack, _wadOfMoneyPool);

        fileStream.Close();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Saves on both pause and resume, since pauseStatus is not checked.
        Save();
    }

    private void OnApplicationQuit()
    {
        Save();
    }
}
