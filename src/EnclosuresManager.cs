using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class EnclosuresManager : MonoBehaviour
{
    public Enclosure[] Enclosures => _enclosures;
    /// <summary>
    /// Queries are lazy and re-run on every enumeration, so they follow live purchase and dino
    /// state.
    /// </summary>
    public IEnumerable<Enclosure> PurchasedEnclosures => _enclosures.Where(x => x.IsPurchased);
    public IEnumerable<Enclosure> PurchasedEnclosuresWithDinos => _enclosures.Where(x => x.IsDinoReady);
    public int GetDinosAmount => _enclosures.Sum(x => x.DinosAmount);

    [SerializeField] private Enclosure[] _enclosures;
}
