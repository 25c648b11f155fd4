/*
 * Shows an enclosure's info panel with its satiety and one icon per dino slot. Awake refreshes the
 * satiety view on each Fed event. Show first fills the icons with full slots first, then
 * UpdateIcons refills them in declared order for at most two slots and hides the rest.
 */
using System;
using System.Linq;
using UnityEngine;

public class EnclosureInfoPanel : MonoBehaviour
{
    [SerializeField] private Enclosure _enclosure;
    [SerializeField] private EnclosureButton _buyButton;
    [SerializeField] private SatietyPresenter _satietyPresenter;
    [SerializeField] private AppearManager _appearManager;
    [SerializeField, Space] private DinoIcon[] _dinoIcons;

    private void Awake()
    {
        _enclosure.Fed += (x) => _satietyPresenter.UpdateVisual();
    }

    public void Show()
    {
        _appearManager.Enable(0f);

        // Full slots are sorted first. The query is deferred, so each Count and ElementAt call
        // below runs it again.
        var dinoHolderMainDinoInfos = _enclosure.GetComponentInChildren<EnclosureDinoHolder>()
            .MainDinoInfos
            .OrderByDescending(x => x.IsFull);
        
        for (int i = 0; i < dinoHolderMainDinoInfos.Count(); i++)
        {
            if (i < _dinoIcons.Length)
            {
                _dinoIcons[i].transform.parent.gameObject.SetActive(true);
                _dinoIcons[i].Set(dinoHolderMainDinoInfos.ElementAt(i).DinoType.Icon);
                // The visual holder is shown only for slots that are not yet full.
                _dinoIcons[i].VisualHolder.SetActive(!dinoHolderMainDinoInfos.ElementAt(i).IsFull);
            }
            else
            {
                Debug.LogError("Miss match count dino in dinner place and visual _dinoIcons! \nThere are not enough icon places for the boxes");
            }
        }
        // UpdateIcons runs last, so its declared-order result is the one that stays visible.
        UpdateIcons();
    }

    public void Hide()
    {
        _appearManager.Disable(0f);
    }
    
    private void UpdateIcons()
    {
        var dinoList = _enclosure.GetComponentInChildren<EnclosureDinoHolder>().MainDinoInfos;
        
        for (int i = 0; i < _dinoIcons.Length; i++)
        {
            // At most the first two slots get icons. Every icon index beyond that, or beyond the
            // slot count, has its parent hidden.
            if (i < 2 && i < dinoList.Length)
            {
                _dinoIcons[i].gameObject.transform.parent.gameObject.SetActive(true);
                _dinoIcons[i].Set(dinoList[i].DinoType.Icon);
                _dinoIcons[i].VisualHolder.SetActive(!dinoList[i].IsFull);
            }
            else
            {
                _dinoIcons[i].gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
    }
}
