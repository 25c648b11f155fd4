using UnityEngine;

/// <summary>
/// A screen marker that the tutorial shows and hides.
/// </summary>
public class UIMarkerWithVisibleState : MonoBehaviour
{
    public void Show() => gameObject.SetActive(true);

    public void Hide() => gameObject.SetActive(false);
}
