using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Keeps the dino types offered to the player with their purchase counts, saved across starts, and the egg points
/// shown on screen.
/// </summary>
public class DinosManager : MonoBehaviour
{
    private const string FILE_NAME = "Dinos";

    public class DinoInfo
    {
        public DinoInfo(DinoTypeSO dinoType, int puchesedCount) => (GetDinoTypeSO, PuchesedCount) = (dinoType, puchesedCount);

        public DinoTypeSO GetDinoTypeSO { get; }
        public int PuchesedCount { get; set; }
        public int TypeID => GetDinoTypeSO.ID;
        public bool IsUnlocked => PuchesedCount > 0;
    }

    public UnityAction OnVisitersAmountDown;

    private List<DinoInfo> _dinoInfos = new List<DinoInfo>();
    private List<RectTransform> _eggPoints = new List<RectTransform>();
    private List<Image> _eggPointIcons = new List<Image>();
    private JsonDinos[] _savedDinos;

    public int DinosPurchaseCost => _dinoInfos.Sum(x => x.PuchesedCount * x.GetDinoTypeSO.Price);

    /// <summary>
    /// Available gives any type offered to the player; Owned only a type bought at least once. Null when absent.
    /// </summary>
    public DinoInfo GetDinoInfo(DinoStatus status, int id) =>
        _dinoInfos.FirstOrDefault(x => x.TypeID == id && (status == DinoStatus.Available || x.IsUnlocked));

    /// <summary>
    /// The type's Available info, registered with its saved purchase count on first use.
    /// </summary>
    public DinoInfo GetAvailableDinoInfo(DinoTypeSO dinoType) =>
        GetDinoInfo(DinoStatus.Available, dinoType.ID) ?? SetAvailableDinoEgg(dinoType, GetSavedCount(dinoType));

    private void Save() =>
        JsonSaver.Save(new JsonDinoInfos(_dinoInfos.Select(x => new JsonDinos(x.GetDinoTypeSO.name, x.PuchesedCount)).ToArray()), FILE_NAME);

    private int GetSavedCount(DinoTypeSO dinoType)
    {
        _savedDinos ??= JsonSaver.Load<JsonDinoInfos>(FILE_NAME).Dinos ?? new JsonDinos[0];
        return _savedDinos.FirstOrDefault(x => x.TypeName == dinoType.name).Amount;
    }

    private void OnApplicationQuit() => Save();

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            Save();
    }

    public DinoInfo SetAvailableDinoEgg(DinoTypeSO dinoType, int puchesedCount)
    {
        var dinoInfo = GetDinoInfo(DinoStatus.Available, dinoType.ID);

        if (dinoInfo == null)
            _dinoInfos.Add(dinoInfo = new DinoInfo(dinoType, puchesedCount));

        dinoInfo.PuchesedCount = puchesedCount;
        return dinoInfo;
    }

    public void AddEggPoint(RectTransform eggPoint) => SetShown(_eggPoints, eggPoint, true);

    public void RemoveEggPoint(RectTransform eggPoint) => SetShown(_eggPoints, eggPoint, false);

    public void AddEggPointIcon(Image icon) => SetShown(_eggPointIcons, icon, true);

    public void RemoveEggPointIcon(Image icon) => SetShown(_eggPointIcons, icon, false);

    private void SetShown<T>(List<T> points, T point, bool isShown) where T : Component
    {
        points.Remove(point);
        if (isShown)
            points.Add(point);
        point.gameObject.SetActive(isShown);
    }
}
