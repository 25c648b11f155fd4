/*
 * Invokes the assigned actions on the first pointer press on this object only; later presses do
 * nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FirstTapHandler : MonoBehaviour, IPointerDownHandler
{
    public UnityEvent FirstTapActions;

    private bool _tapped;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!_tapped)
        {
            FirstTapActions.Invoke();

            _tapped = true;
        }
    }
}
