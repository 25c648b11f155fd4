/*
 * A world-space counter label with an icon that appears when the injected player comes within a
 * set distance and disappears when the player leaves. Each frame, Update compares nearness with
 * the cached visibility and calls the appear manager only when they differ, so each crossing fires
 * one transition.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class WorldMarker : TextCounter
{
	[SerializeField]
	private Image _icon;

	[SerializeField]
	private AppearManager _appear;

	[SerializeField]
	private float _distanceToShow;

	private Transform _player;

	private bool _isVisible;

	public bool IsActive { get; set; }

	[Inject]
	public void Init(Player playerController)
	{
		_player = playerController.transform;
	}

	public void SetSprite(Sprite sprite)
	{
		_icon.sprite = sprite;
	}

	protected override void Awake()
	{
		base.Awake();
		_appear.Disable(0f);
	}

	private void Update()
	{
		bool isNear = Vector3.Distance(transform.position, _player.position) <= _distanceToShow;

		if (isNear == _isVisible)
			return;

		if (isNear)
			Enable();
		else
			Disable();
	}

	private void Enable()
	{
		_isVisible = true;
		_appear.Enable(0f);
	}

	private void Disable()
	{
		_isVisible = false;
		_appear.Disable(0f);
	}
}
