/*
 * Persists every enclosure's purchase state, satiety and dino data to a JSON file and restores the
 * purchased ones on Start. Saves happen after each purchase, on quit and when the app pauses, but
 * only once Load has finished, so a save cannot overwrite the file with pre-load state.
 */
using System.Linq;
using UnityEngine;
using Zenject;

public class EnclosuresSaver : MonoBehaviour
{
    private const string FILE_NAME = "Enclosures";
        
    [Inject] private EnclosuresManager _enclosuresManager;

    private bool _isInfoLoaded = false;
    private Enclosure[] Enclosures => _enclosuresManager.Enclosures;

    public void Save()
    {
        // Also makes any Save reached while Load runs, for example through an OnBought handler,
        // return without writing.
        if (!_isInfoLoaded) return;

        JsonSaver.Save(CreateJsonEnclosures(), FILE_NAME);
    }

    public void Load()
    {
        var jsonEnclosures = JsonSaver.Load<JsonEnclosures>(FILE_NAME);
        
        // Saved entries are matched by Key, not by position; an entry with no matching enclosure
        // is skipped, and unpurchased entries leave the enclosure as it is. With no save file
        // there are no entries.
        for (var i = 0; i < (jsonEnclosures.JsonEnclosureInfos?.Length ?? 0); i++)
        {
            var enclosureInfo = jsonEnclosures.JsonEnclosureInfos[i];
            var enclosure = Enclosures.FirstOrDefault(x => x.SaveKey == enclosureInfo.Key);
            if (enclosure != null && enclosureInfo.IsPurchased)
            {
                // Purchase comes before LoadInfo and the dino load, so the enclosure is already in
                // its bought state when its saved satiety and dinos are applied.
                enclosure.Purchase();
                enclosure.LoadInfo(enclosureInfo);
                enclosure.DinoHolder.Load(enclosureInfo.Dinos);
            }
        }

        _isInfoLoaded = true;
    }

    private void Start() => Load();

    private void Awake()
    {
        _isInfoLoaded = false;

        for (var i = 0; i < Enclosures.Length; i++)
        {
            var enclosure = Enclosures[i];
            enclosure.OnBought += OnEnclosureBought;
        }
    }

    private void OnEnclosureBought(Enclosure enclosure) => Save();
    
    private JsonEnclosures CreateJsonEnclosures()
    {
        // Writes one entry per enclosure in array order, unpurchased ones included; Load matches
        // them back by SaveKey.
        var jsonEnclosures = new JsonEnclosures(new JsonEnclosure[Enclosures.Length]);
        
        for (var i = 0; i < Enclosures.Length; i++)
        {
            var enclosure = Enclosures[i];

            var jsonEnclosure = new JsonEnclosure
            {
                IsPurchased = enclosure.Buyable.IsPurchased,
                Satiety = enclosure.Satiety,
                Key = enclosure.SaveKey,
                Dinos = enclosure.DinoHolder.GetSaveData(),
            };
            
            jsonEnclosures.JsonEnclosureInfos[i] = jsonEnclosure;
        }

        return jsonEnclosures;
    }
    
    private void OnApplicationQuit() => Save();

    private void OnApplicationPause(bool pauseStatus)
    {
        // Only the pause transition saves; resuming passes false and does nothing.
        if (pauseStatus)
            Save();
    }
}
