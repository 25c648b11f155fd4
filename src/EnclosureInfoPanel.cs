using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows an enclosure's dinosaur slot icons, lit while a slot still has room.
/// </summary>
public class EnclosureInfoPanel : MonoBehaviour
{
    [SerializeField] private Enclosure _enclosure;
    [SerializeField] private EnclosureBuyButton _buyButton;
    [SerializeField] private SatietyPresenter _satietyPresenter;
    [SerializeField] private AppearManager _appearManager;
    [SerializeField, Space] private DinoIcon[] _dinoIcons;

    private void Awake()
    {
        // Satiety visuals refresh on every feed for as long as the enclosure lives; the handler is
        // never removed.
        _enclosure.Fed += (x) => _satietyPresenter.UpdateVisual();
    }

    public void Show()
    {
        // Full slots sort first; the ordering is lazy and is re-evaluated by each Count and
        // ElementAt call.
        var dinoHolderMainDinoInfos = _enclosure.GetComponentInChildren<EnclosureDinoHolder>()
            .MainDinoInfos
            .OrderByDescending(x => x.IsFull);
        
        for (int i = 0; i < dinoHolderMainDinoInfos.Count(); i++)
        {
            if (i < _dinoIcons.Length)
            {
                _dinoIcons[i].transform.parent.gameObject.SetActive(true);
                _dinoIcons[i].Set(dinoHolderMainDinoInfos.ElementAt(i).DinoType.Sprite);
                _dinoIcons[i].VisualHolder.TurnOn(!dinoHolderMainDinoInfos.ElementAt(i).IsFull);
            }
            else
            {
                Debug.LogError("Miss match count dino in dinner place and visual _dinoIcons! \nThere are not enough icon places for the boxes");
            }
        }
        // Overwrites the icons just set, using the unsorted slot order and showing at most the
        // first two icons.
        UpdateIcons();
    }

    public void Hide()
    {
        _appearManager.Hide();
    }
    
    private void UpdateIcons()
    {
        var dinoList = _enclosure.GetComponentInChildren<EnclosureDinoHolder>().MainDinoInfos;
        
        for (int i = 0; i < _dinoIcons.Length; i++)
        {
            // Assumes at least two slots exist; fewer would index past the end of the slot array.
            if (i < 2)
            {
                _dinoIcons[i].gameObject.transform.parent.gameObject.SetActive(true);
                _dinoIcons[i].Set(dinoList[i].DinoType.Sprite);
                _dinoIcons[i].VisualHolder.TurnOn(!dinoList[i].IsFull);
            }
            else
            {
                _dinoIcons[i].gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
    }
}
