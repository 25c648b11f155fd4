using UnityEngine;

/// <summary>
/// The money a tab asks for before the tutorial lets it open.
/// </summary>
public class TabButtonTutorial : MonoBehaviour
{
    [SerializeField] private int _tabCost;

    public int TabCost => _tabCost;
}
