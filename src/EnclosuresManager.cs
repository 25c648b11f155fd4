using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class EnclosuresManager : MonoBehaviour
{
    public UnityAction<Enclosure> EnclosureBought;
    public UnityAction DinoStateChanged;

    public Enclosure[] Enclosures => _enclosures;
    /// <summary>
    /// Queries are lazy and re-run on every enumeration, so they follow live purchase and dino
    /// state.
    /// </summary>
    public IEnumerable<Enclosure> PurchasedEnclosures => _enclosures.Where(x => x.Buyable.IsPurchased);
    public IEnumerable<Enclosure> PurchasedEnclosuresWithDinos => _enclosures.Where(x => x.HasDinos);
    public int GetDinosAmount => _enclosures.Sum(x => x.DinoAmount);

    [SerializeField] private Enclosure[] _enclosures;

    private void Awake()
    {
        foreach (Enclosure enclosure in _enclosures)
        {
            enclosure.OnBought += x => EnclosureBought?.Invoke(x);
            enclosure.DinoHolder.DinoStateChanged.AddListener(() => DinoStateChanged?.Invoke());
        }
    }

    /// <summary>
    /// The tutorial's first dino: it appears in the first enclosure, of the type its first slot holds, unless the
    /// enclosure already has a dino (a restart before the tutorial ends runs this step again).
    /// </summary>
    public IEnumerator FormFirstDino()
    {
        EnclosureDinoHolder dinoHolder = _enclosures[0].DinoHolder;

        yield return null;

        if (dinoHolder.HasDinos == false)
            dinoHolder.CreateDino(dinoHolder.MainDinoInfos[0].DinoType).Appear();
    }
}
