using UnityEngine;

/// <summary>
/// Its handlers have empty bodies, so _canDropEffect is never shown or hidden and the container's
/// state is never read.
/// </summary>
public class FoodContainerDropStatePresenter : MonoBehaviour
{
    [SerializeField] private FoodContainer _foodContainer;

    [SerializeField] private GameObject _canDropEffect;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void UpdateVisualDropState()
    {
    }

    private void OnValidate()
    {
    }
}
