/*
 * Each late update, turns the object to point the same way as the main camera.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private Transform _camera;

    private void Awake()
    {
        _camera = Camera.main.transform;
    }

    private void LateUpdate()
    {
        transform.forward = _camera.forward;
    }
}
