using UnityEngine;

public static class TransformVisibility
{
    /// <summary>
    /// This camera is held statically, so every caller of these extensions shares it.
    /// </summary>
    private static Camera _mainCamera;

    /// <summary>
    /// These are extension methods on Transform, so a null receiver reaches the method body rather
    /// than failing at the call site.
    /// </summary>
    public static bool IsOnScreen(this Transform gameObject)
    {
        return false;
    }

    public static Vector3 GetNonClampedScreenPosition(this Transform gameObject, RectTransform canvas)
    {
        return Vector3.zero;
    }

    public static Vector3 ClampScreenPosition(
        Vector3 screenPosition,
        RectTransform canvas,
        float minX = 0,
        float minY = 0)
    {
        return Vector3.zero;
    }

    public static Vector3 GetClampedScreenPosition(
        this Transform gameObject,
        RectTransform canvas,
        float minX = 0,
        float minY = 0)
    {
        return Vector3.zero;
    }

    public static bool IsNearToTarget(this Transform gameObject, Transform target, float maxDistance)
    {
        return false;
    }

    /// <summary>
    /// Targets come in as MonoBehaviour and are compared by their transforms.
    /// </summary>
    public static Transform GetNearestTransform(this Transform gameObject, MonoBehaviour[] targets)
    {
        return null;
    }

    public static int GetNearestTransformIndex(this Transform gameObject, MonoBehaviour[] targets)
    {
        return 0;
    }
}
