using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField] private float _rotationSpeed;

    [SerializeField] private Vector3 _eulerVector;
    // Update is called once per frame
    void Update()
    {
        // Spins about the world Z axis at _rotationSpeed degrees per second, independent of frame
        // rate.
        transform.Rotate(Vector3.forward * _rotationSpeed * Time.deltaTime, Space.World);
    }
}
