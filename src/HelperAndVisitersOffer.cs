/*
 * Shows reward offers on a timer after enclosure purchases and dino state changes reported by the
 * injected EnclosuresManager. Each event restarts one shared coroutine with its own delay. When
 * the delay ends, the next presenter is shown, and after that presenter's full time the cycle
 * repeats with the default cooldown. Enable subscribes to the events, and Disable unsubscribes and
 * stops the pending coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class HelperAndVisitersOffer : MonoBehaviour
{
    [SerializeField] private RewardPresenter[] _rewardPresenters;
    [Space, SerializeField] private float _lifetime;
    [SerializeField] private float _defaultCooldown;
    [SerializeField] private float _enclosureBuyCooldown;
    [SerializeField] private float _dinoGrowCooldown;

    [Inject] private EnclosuresManager _enclosuresManager;
    
    /// <summary>
    /// Holds the single pending cooldown, so a new event replaces the current wait instead of
    /// starting a second one.
    /// </summary>
    private Coroutine _cooldownCoroutine;
    private int _lastShowedReawardIndex;

    public void Enable()
    {
        _enclosuresManager.EnclosureBought += OnEnclosureBought;
        _enclosuresManager.DinoStateChanged += OnDinoStateSchanged;
    }

    public void Disable()
    {
        _enclosuresManager.EnclosureBought -= OnEnclosureBought;
        _enclosuresManager.DinoStateChanged -= OnDinoStateSchanged;
        
        if (_cooldownCoroutine != null)
            StopCoroutine(_cooldownCoroutine);
    }

    private void OnDinoStateSchanged()
    {
        float delay = _dinoGrowCooldown;
        ShowOffer(delay);
    }

    private void OnEnclosureBought(Enclosure enclosure)
    {
        float delay = _enclosureBuyCooldown;
        ShowOffer(delay);
    }

    private void ShowOffer(float delay)
    {
        // StartCoroutine cannot run on an inactive object, so events that arrive while it is
        // hidden are ignored.
        if (gameObject.activeInHierarchy == false) return;
        
        if (_cooldownCoroutine != null)
            StopCoroutine(_cooldownCoroutine);
        
        _cooldownCoroutine = StartCoroutine(Cooldown(delay));
    }
    
    private IEnumerator Cooldown(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        // Alternates between presenters 0 and 1, each shown for the offer's lifetime.
        RewardPresenter rewwardPresenter = _rewardPresenters[_lastShowedReawardIndex];

        rewwardPresenter.ShowForTime(_lifetime);

        // Needs at least two presenters: index 0 becomes 1, so the next cycle shows presenter 1,
        // then presenter 0 again.
        _lastShowedReawardIndex = _lastShowedReawardIndex == 0 ? 1 : 0;
        
        yield return new WaitForSeconds(rewwardPresenter.FullTime);
        
        // Chains the next cycle and stores its handle, so Disable stops the newest coroutine.
        _cooldownCoroutine = StartCoroutine(Cooldown(_defaultCooldown));
    }
}
