/*
 * Shows this drop point's marker canvas and egg icon through the DinosManager once an egg enters
 * its trigger, and hides them again when the player's egg holder collects an egg.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class EggDropPointMarker : UIMarker
{
    [SerializeField] private DinosManager _dinosManager;
    [SerializeField] private RectTransform _markerCanvas;
    [SerializeField] private Image _eggIcon;

    [Inject] private Player _player;

    private void Awake()
    {
        // Starts hidden, so the marker appears only after an egg lands here.
        _dinosManager.RemoveEggPoint(_markerCanvas);
        _dinosManager.RemoveEggPointIcon(_eggIcon);
        _player.EggHolder.Collected.AddListener(OnEggCollected);
    }

    private void OnTriggerEnter(Collider other)
    {
        // An egg landing in this point's trigger counts as dropped here.
        if (other.GetComponent<Egg>() != null)
            OnEggDropped();
    }

    private void OnEggDropped()
    {
        _dinosManager.AddEggPoint(_markerCanvas);
        _dinosManager.AddEggPointIcon(_eggIcon);
    }

    private void OnEggCollected()
    {
        _dinosManager.RemoveEggPoint(_markerCanvas);
        _dinosManager.RemoveEggPointIcon(_eggIcon);
    }
}
