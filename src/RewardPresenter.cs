/*
 * Shows and hides a reward by activating its object. ShowForTime records the duration, shows the
 * reward, and starts a coroutine that hides it after that many seconds of scaled time.
 */
using System.Collections;
using UnityEngine;

public class RewardPresenter : MonoBehaviour
{
    [SerializeField] protected int _count;
    [SerializeField] protected int _price;
    [SerializeField] protected Color _canBuyColor = Color.white;
    [SerializeField] protected Color _cannotBuyColor = Color.gray;
    [SerializeField] private string _tipText;

    protected bool _isShowed;

    public float FullTime { get; private set; }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowForTime(float seconds)
    {
        FullTime = seconds;
        Show();
        // Deactivating the object stops its coroutines, so hiding early also drops the pending
        // Hide. A second call starts another timer beside the first.
        StartCoroutine(HideAfter(seconds));
    }

    protected string GetTipText() => _tipText;

    private IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Hide();
    }
}
