/*
 * Shows a UI counter for carried food of one type. It refreshes whenever the player's stacker
 * raises AmountChanged and when the object is enabled. A "+1" float text appears when the count
 * has risen since the last refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class StackedFoodPresenter : MonoBehaviour
{
    [SerializeField] private FoodType _type;
    [SerializeField] private StackedFoodView _stackedFoodView;
    [SerializeField] private UIFloatTextPresenter _floatTextPresenter;
    [SerializeField] private Text _amountField;

    [Inject] private Player _player;

    private PlayerFoodStacker _playerFoodStacker;
    private int _lastValue;

    private void Awake()
    {
        _playerFoodStacker = _player.PlayerFoodStacker;
        _playerFoodStacker.AmountChanged += UpdateState;
    }

    private void OnEnable() => UpdateState();

    public void UpdateState()
    {
        // This is the total across both stacks, not just this type.
        int amount = _playerFoodStacker.FoodAmount(_type);
        bool haveFood = amount > 0;
        bool containsFood = _playerFoodStacker.HaveFoodType(_type);

        // The panel hides when nothing is carried or the type is not found in either stack.
        if (haveFood == false || containsFood == false)
        {
            _stackedFoodView.Disable();
        }
        else
        {
            // Any rise shows "+1", even when the count grew by more than one.
            if (amount > _lastValue)
                _floatTextPresenter.Show("+1");
                
            _stackedFoodView.Enable();
            _amountField.text = amount.ToString();
        }

        // Stored even while the panel is hidden, so the next refresh compares against this value.
        _lastValue = amount;
    }

}
