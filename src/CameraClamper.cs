/*
 * Keeps a camera position inside an axis-aligned box defined by two corner points set in the
 * inspector.
 */
using UnityEngine;

public class CameraClamper : MonoBehaviour
{
	[SerializeField]
	private Vector3 _leftBottomCornerPoint;
	[SerializeField]
	private Vector3 _rightTopCornerPoint;

	/// <summary>
	/// Each axis is clamped independently, so every corner component should be no greater than its
	/// counterpart.
	/// </summary>
	public Vector3 GetClampedPosition(Vector3 newPosition)
	{
		return new Vector3(Mathf.Clamp(newPosition.x, _leftBottomCornerPoint.x, _rightTopCornerPoint.x),
							Mathf.Clamp(newPosition.y, _leftBottomCornerPoint.y, _rightTopCornerPoint.y),
							 Mathf.Clamp(newPosition.z, _leftBottomCornerPoint.z, _rightTopCornerPoint.z));
	}

	private void OnDrawGizmosSelected()
	{
		// Marks both corners with unit cubes while the object is selected.
		Gizmos.DrawCube(_leftBottomCornerPoint, Vector3.one);
		Gizmos.DrawCube(_rightTopCornerPoint, Vector3.one);
	}

}
