/*
 * Displays an added value between a prefix and a postfix and exposes its button and texts for
 * other code to wire. Showing and hiding are delegated to a StackedFoodView, and Disable passes an
 * optional completion callback through to it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardView : MonoBehaviour
{
    [SerializeField] private StackedFoodView _appearManager;
    [SerializeField] private Text _text;
    [SerializeField] private string _prefix;
    [SerializeField] private string _postfix;
    [SerializeField] private Button _submit;
    [SerializeField] private Text _tipText;
    [SerializeField] private Text _multAmount;

    public Button Submit => _submit;
    public Text TipText => _tipText;
    public Text MultAmount => _multAmount;

    public void PrintAddValue(float value)
    {
        // The GameObject is activated first, so the value becomes visible even if the view was
        // inactive.
        gameObject.SetActive(true);
        _text.text = _prefix + $"{value}" + _postfix;
     }

    public void Enable()
    {
        _appearManager.Enable();
    }

    public void Disable(Action callback = null)
    {
        _appearManager.Disable(callback);
    }
}
