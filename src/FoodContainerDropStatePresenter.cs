using UnityEngine;

/// <summary>
/// Shows _canDropEffect while the player's stack still has room for the container's food.
/// </summary>
public class FoodContainerDropStatePresenter : MonoBehaviour
{
    [SerializeField] private FoodContainer _foodContainer;

    [SerializeField] private GameObject _canDropEffect;

    private void OnEnable()
    {
        _foodContainer.Player.PlayerFoodStacker.AmountChanged += UpdateVisualDropState;
        UpdateVisualDropState();
    }

    private void OnDisable()
    {
        _foodContainer.Player.PlayerFoodStacker.AmountChanged -= UpdateVisualDropState;
    }

    private void UpdateVisualDropState()
    {
        _canDropEffect.SetActive(_foodContainer.Player.PlayerFoodStacker.NotFull(_foodContainer.FoodType));
    }

    private void OnValidate()
    {
    }
}
