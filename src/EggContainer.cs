/*
 * Spawns an egg of a given dino type at the spawn point, throws it immediately and plays the
 * container's Throw animation.
 */
using System.Collections;
using UnityEngine;

public partial class EggContainer : MonoBehaviour
{
    [SerializeField] private Egg _eggPrefab;
    [SerializeField] private Transform _spawnPoint;
    [SerializeField] private Animator _animator;
    [SerializeField] private float _spawnDelay;

    private int _throwHash = Animator.StringToHash("Throw");

    public Coroutine GetEgg(DinoTypeSO dinoTypeSo, out Egg egg)
    {
        egg = Instantiate(_eggPrefab, _spawnPoint.position, Quaternion.identity);

        egg.InitDinoType(dinoTypeSo);
        egg.Throw();

        // Callers can yield on the returned coroutine to wait _spawnDelay seconds after the
        // animation trigger; the egg is already thrown by then.
        return StartCoroutine(SpawnEggDelayed());
    }

    private IEnumerator SpawnEggDelayed()
    {
        _animator.SetTrigger(_throwHash);

        yield return new WaitForSeconds(_spawnDelay);
    }
}
