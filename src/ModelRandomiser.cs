/*
 * Shows one random model from a set and hides the rest.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class ModelRandomiser : MonoBehaviour
{
    [SerializeField] private GameObject[] _models;

    public void SelectModel()
    {
        // The integer Range excludes its top value, so index runs from 0 to Length-1.
        int index = Random.Range(0, _models.Length);

        for (int i = 0; i < _models.Length; i++)
            _models[i].SetActive(i == index);
    }
}
