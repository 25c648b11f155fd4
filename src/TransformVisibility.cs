/*
 * Extension helpers that project world transforms through the main camera onto the screen or a
 * canvas, and compare distances between transforms. The camera is looked up once and cached in a
 * static field shared by the projecting methods; it is fetched again only if it becomes null.
 * Canvas positions are measured from the canvas center and can be clamped inside its edges with
 * optional margins.
 */
using UnityEngine;

public static class TransformVisibility
{
    private static Camera _mainCamera;

    public static bool IsOnScreen(this Transform transform)
    {
        if (_mainCamera == null)
            _mainCamera = Camera.main;

        // A z above 0 means the point is in front of the camera; x and y within 0..1 inclusive
        // mean it lies inside the view.
        Vector3 viewportPoint = _mainCamera.WorldToViewportPoint(transform.position);
        return viewportPoint.z > 0 && viewportPoint.x >= 0 && viewportPoint.x <= 1 && viewportPoint.y >= 0 && viewportPoint.y <= 1;
    }

    public static Vector3 GetNonClampedScreenPosition(this Transform transform, RectTransform canvas)
    {
        if (_mainCamera == null)
            _mainCamera = Camera.main;

        Vector3 viewportPoint = _mainCamera.WorldToViewportPoint(transform.position);
        // Shifts viewport coordinates so the canvas center is the origin: on a 1920×1080 canvas,
        // viewport (0.75, 0.5) maps to (480, 0), and off-screen points go past the half-size.
        return new Vector3((viewportPoint.x - 0.5f) * canvas.rect.width, (viewportPoint.y - 0.5f) * canvas.rect.height, 0f);
    }

    public static Vector3 ClampScreenPosition(
        Vector3 screenPosition,
        RectTransform canvas,
        float minX = 0,
        float minY = 0)
    {
        // minX and minY shrink the allowed area from each side; a width of 1920 with minX 100
        // limits x to ±860.
        float halfWidth = canvas.rect.width / 2f - minX;
        float halfHeight = canvas.rect.height / 2f - minY;
        return new Vector3(Mathf.Clamp(screenPosition.x, -halfWidth, halfWidth), Mathf.Clamp(screenPosition.y, -halfHeight, halfHeight), 0f);
    }

    public static Vector3 GetClampedScreenPosition(
        this Transform transform,
        RectTransform canvas,
        float minX = 0,
        float minY = 0)
    {
        return ClampScreenPosition(transform.GetNonClampedScreenPosition(canvas), canvas, minX, minY);
    }

    public static bool IsNearToTarget(this Transform transform, Transform target, float maxDistance)
    {
        return Vector3.Distance(transform.position, target.position) <= maxDistance;
    }

    public static Transform GetNearestTransform(this Transform transform, MonoBehaviour[] targets)
    {
        return targets[transform.GetNearestTransformIndex(targets)].transform;
    }

    public static int GetNearestTransformIndex(this Transform transform, MonoBehaviour[] targets)
    {
        int nearestIndex = 0;

        // The strict comparison keeps the earlier index on ties. An empty array returns 0, which
        // GetNearestTransform then uses as an index, so at least one target is required.
        for (int i = 1; i < targets.Length; i++)
        {
            if (Vector3.Distance(transform.position, targets[i].transform.position) <
                Vector3.Distance(transform.position, targets[nearestIndex].transform.position))
                nearestIndex = i;
        }

        return nearestIndex;
    }
}
