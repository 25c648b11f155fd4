using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Counter shown over a world object that appears only while the player is within _distanceToShow.
/// </summary>
public class WorldMarker : TextCounter
{
	[SerializeField]
	private Image _icon;

	[SerializeField]
	private AppearManager _appear;

	[SerializeField]
	private float _distanceToShow;

	private Transform _player;

	/// <summary>
	/// Kept so the show and hide animations run only when visibility changes.
	/// </summary>
	private bool _isVisible;

	public bool IsActive { get; set; }

	/// <summary>
	/// Zenject calls this to hand over the player, whose transform is used for distance checks.
	/// </summary>
	[Inject]
	public void Init(Player playerController)
	{
	}

	public void SetSprite(Sprite sprite)
	{
	}

	private void Awake()
	{
	}

	private void Update()
	{
	}

	private void Enable()
	{
	}

	private void Disable()
	{
	}
}
