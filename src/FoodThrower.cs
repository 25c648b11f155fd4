/*
 * Takes a piece of the given type from the stacker and makes it dynamic on the stacking layer. It
 * then places the piece in the parent at the local position and launches it along its right axis
 * at the set speed.
 */
using UnityEngine;

public class FoodThrower : MonoBehaviour
{
    [SerializeField] private FoodStacker _stacker;
    [Space]
    [SerializeField] private float _delayBetweenThrows;
    [SerializeField] private float _throwSpeed;

    public float DelayBetweenThrows => _delayBetweenThrows;

    public FoodInfo Throw(Vector3 localPosition, Transform parent, FoodType foodType)
    {
        FoodInfo food = _stacker.UseFood(foodType);
        food.Rigidbody.isKinematic = false;
        food.StackState();
        food.transform.parent = parent;
        food.transform.localPosition = localPosition;
        food.transform.Throw(food.transform.right, _throwSpeed);
        return food;
    }
}
