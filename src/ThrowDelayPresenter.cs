/*
 * Shows a progress bar while a food container is in its throw delay. On each throw start, it
 * enables the bar if the container's delay reaches the configured minimum. A coroutine then
 * updates the bar every frame until throwing stops, and finally disables it.
 */
using System.Collections;
using UnityEngine;

public class ThrowDelayPresenter : MonoBehaviour
{
    [SerializeField]
    private FoodContainer _foodContainer;
    [SerializeField]
    private ProgressBarView _progressBarView;
    [SerializeField]
    private float _minDelayToShow;

    private bool _isAllowPrint;

    private void Awake()
    {
        _foodContainer.OnThrowStarted += PrintProgress;
    }

    private void OnEnable()
    {
        
    }

    private IEnumerator CheckVisibillity()
    {
        while (HasFoodContainer() && HasProgressBarView() && _foodContainer.IsThrowing)
        {
            // Progress is the timer divided by the delay plus the start choice delay; with a delay
            // of 2 and a start delay of 1, a timer of 1.5 prints 0.5.
            _progressBarView.PrintProgress(_foodContainer.TimerValue / (_foodContainer.ThrowingDelay + CommonValues.StartFoodChoiceDelay));
            yield return null;
        }

        if (HasProgressBarView())
            _progressBarView.Disable();
    }

    private void PrintProgress(bool isPlayer)
    {
        // Delays below _minDelayToShow return before the bar is enabled or the coroutine starts.
        _isAllowPrint = _foodContainer.ThrowingDelay >= _minDelayToShow;

        if (_isAllowPrint == false)
            return;

        _progressBarView.Enable();
        StartCoroutine(CheckVisibillity());
    }

    private bool HasFoodContainer()
    {
        return _foodContainer != null;
    }

    private bool HasProgressBarView()
    {
        return _progressBarView != null;
    }
}
