/*
 * Gathers the player's component references, assigned in the Inspector, behind read-only
 * properties, plus a settable total of money spent.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private PlayerMovementController _movementController;
    [SerializeField] private PlayerFoodStacker playerFoodStacker;
    [SerializeField] private FoodThrower _foodThrower;
    [SerializeField] private EggHolder _eggHolder;
    [SerializeField] private CameraFollow _cameraFollow;
    [SerializeField] private MoneyPicker _moneyPicker;

    public PlayerMovementController MovementController => _movementController;
    public PlayerFoodStacker PlayerFoodStacker => playerFoodStacker;
    public FoodThrower FoodThrower => _foodThrower;
    public EggHolder EggHolder => _eggHolder;
    public CameraFollow CameraFollow => _cameraFollow;
    public MoneyPicker MoneyPicker => _moneyPicker;
    /// <summary>
    /// A plain read-write value with no checks, so callers can store any int, including negative
    /// ones.
    /// </summary>
    public int SpentMoneyAmount { get; set; }
}
