/*
 * Keeps the highest visitor count seen so far and stores it as JSON in a file. Awake subscribes to
 * the spawner's count changes and loads any saved value. Each change that beats Record writes the
 * file and then updates Record.
 */
using System;
using System.IO;
using UnityEngine;
using Zenject;

public class VisitersAmountRecord : MonoBehaviour
{
    private const string SAVE_PATH = "Visiters Record";

    [Inject] private VisitersSpawner _visitersSpawner;  

    public int Record { get; private set; }

    private void Awake()
    {
        _visitersSpawner.VisitersAmountChanged.AddListener(UpdateRecord);
        
        LoadRecord();
    }

    private void UpdateRecord()
    {
        int amount = _visitersSpawner.VisitersAmount;

        // Only a strict increase saves. While Record is zero or more, this keeps amounts of zero
        // or less away from SaveRecord's range check.
        if (amount > Record)
        {
            SaveRecord(amount);
        }
    }

    private void SaveRecord(int amount)
    {
        if (amount <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(amount));
        }

        string path = JsonSaver.GetSavePath(SAVE_PATH);
        
        JsonVisitersRecord json = new(amount);

        string toJson = JsonUtility.ToJson(json);
        
        // Record is set only after the write returns, so a write that throws leaves the previous
        // value in place.
        File.WriteAllText(path, toJson);
        
        Record = amount;
    }

    private void LoadRecord()
    {
        string path = JsonSaver.GetSavePath(SAVE_PATH);

        // With no saved file, Record keeps its default of zero.
        if (File.Exists(path) == false)
        {
            return;
        }

        string json = File.ReadAllText(path);
        
        JsonVisitersRecord jsonRecord = JsonUtility.FromJson<JsonVisitersRecord>(json);

        Record = jsonRecord.Record;
    }
    
    private void OnApplicationQuit()
    {
        // Saves once more on quit in case the count grew without a change event.
        UpdateRecord();
    }

    [Serializable]
    private struct JsonVisitersRecord
    {
        [SerializeField] private int _record;

        public JsonVisitersRecord(int record)
        {
            _record = record;
        }

        public int Record => _record;
    }
}
