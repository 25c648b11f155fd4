/*
 * Calls MoneyStackRewardSpawner.Spawn after a delay measured in real time. At most one timer is
 * pending, because each new request stops the previous one. Enable subscribes to enclosure events
 * and picks the first delay from how many enclosures are bought. Disable cancels the timer and
 * unsubscribes.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Zenject;

public class MoneyStackRewardSpawnCooldown : MonoBehaviour
{
    [SerializeField] private MoneyStackRewardSpawner _spawner;
    [SerializeField] private float _defaultSpawnCooldown = 30;
    [SerializeField] private float _enclosureBuyCooldown;
    [SerializeField] private float _dinoAppearCooldown;
    [Inject] private EnclosuresManager _enclosuresManager;

    private Coroutine _spawnCoroutine;

    public void Enable()
    {
        _enclosuresManager.DinoStateChanged += OnDinoStateChanged;
        _enclosuresManager.EnclosureBought += OnEnclosureBought;
        float cooldown = _defaultSpawnCooldown;

        // With no enclosures, no timer starts; a later purchase starts one through
        // OnEnclosureBought.
        if (_enclosuresManager.PurchasedEnclosures.Count() == 0)
        {
            _spawnCoroutine = null;
            return;
        }
        else if (_enclosuresManager.PurchasedEnclosures.Count() == 1)
        {
            cooldown = _enclosureBuyCooldown;

            // With one empty enclosure, Spawn runs here and again below with the same delay. The
            // second call stops the first, so one timer remains.
            if (_enclosuresManager.PurchasedEnclosures.First().HasDinos == false)
                Spawn(cooldown);
            else
                cooldown = _dinoAppearCooldown;
        }
        else
        {
            cooldown = _defaultSpawnCooldown;
        }

        Spawn(cooldown);
    }

    public void Disable()
    {
        if (_spawnCoroutine != null)
            StopCoroutine(_spawnCoroutine);

        _enclosuresManager.DinoStateChanged -= OnDinoStateChanged;
        _enclosuresManager.EnclosureBought -= OnEnclosureBought;
    }

    private void OnDinoStateChanged()
    {
        Spawn(_dinoAppearCooldown);
    }

    private void OnEnclosureBought(Enclosure enclosure)
    {
        Spawn(_enclosureBuyCooldown);
    }

    private void Spawn(float delay)
    {
        if (_spawnCoroutine != null)
            StopCoroutine(_spawnCoroutine);

        _spawnCoroutine = StartCoroutine(SpawnDelayed(delay));
    }

    private IEnumerator SpawnDelayed(float delay)
    {
        // Realtime waiting ignores Time.timeScale, so pausing does not stretch the delay.
        yield return new WaitForSecondsRealtime(delay);
        _spawner.Spawn();
        // Cleared so that Disable and Spawn do not try to stop a coroutine that has already
        // finished.
        _spawnCoroutine = null;
    }
}
