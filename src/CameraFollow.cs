/*
 * Moves this object smoothly toward the player, pulled partway toward the first registered camera
 * anchor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	[SerializeField]
	private Transform _player;
	[SerializeField]
	private List<CameraAnchor> _cameraAnchors;
	[Space]
	[SerializeField]
	private float _followSpeed;
	[SerializeField]
	private float _anchorFollowSpeed;

	public Vector3 FollowPos
	{
		get
		{
			Vector3 pos;
			pos = _player.position;
			// Only the first anchor in the list is used. Example: Weight 25 gives t = 0.25, a
			// point a quarter of the way from player to anchor.
			if (HasAnchors)
			{
				CameraAnchor anchor = _cameraAnchors.First();
				pos = Vector3.Lerp(_player.position, anchor.transform.position, anchor.Weight / 100f);
			}
			return pos;
		}
	}

	private bool HasAnchors => _cameraAnchors.Count > 0;

	public void SetAnchor(CameraAnchor cameraAnchor)
	{
		// Skips duplicates, so an anchor appears at most once.
		if (_cameraAnchors.Contains(cameraAnchor) == false)
		{
			_cameraAnchors.Add(cameraAnchor);
		}
	}

	public void RemoveAnchor(CameraAnchor cameraAnchor)
	{
		if (_cameraAnchors.Contains(cameraAnchor))
		{
			_cameraAnchors.Remove(cameraAnchor);
		}
	}

	private void Awake()
	{
		// Snaps straight to the target at start so the camera does not glide in from its scene
		// position.
		transform.position = FollowPos;
	}

	private void LateUpdate()
	{
		Vector3 followPos = FollowPos;
		// Example: speed 5 and deltaTime 0.02 give t = 0.1, closing 10% of the remaining gap each
		// frame.
		transform.position = Vector3.Lerp(transform.position, followPos, 
			(HasAnchors ? _anchorFollowSpeed : _followSpeed) * Time.deltaTime);
	}
}
