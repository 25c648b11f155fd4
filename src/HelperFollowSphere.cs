/*
 * Each frame, moves toward the set target at a fixed speed without overshooting it. With no target
 * set, the object stays where it is.
 */
using UnityEngine;

public class HelperFollowSphere : MonoBehaviour
{
	[SerializeField] private float _speed = 5f;
	private Transform _target;

	public void SetFollowTarget(Transform target) => _target = target;

	private void Update()
	{
		if (_target != null)
			transform.position = Vector3.MoveTowards(transform.position, _target.position, _speed * Time.deltaTime);
	}
}
