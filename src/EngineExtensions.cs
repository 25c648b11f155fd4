/*
 * Small helpers for Unity types: a vector copy with one component replaced, a colour as hex, a
 * material alpha fade, and DOTween-based tween killing and timed button disabling.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class EngineExtensions
{
    public static Vector3 WithY(this Vector3 vector, float y) => new Vector3(vector.x, y, vector.z);

    public static Vector3 SetZ(this Vector3 vector, float z) => new Vector3(vector.x, vector.y, z);

    /// <summary>
    /// Each channel is scaled to 0–255 and rounded, and alpha is dropped. For example, r=1, g=0.5,
    /// b=0 gives FF8000.
    /// </summary>
    public static string ToHexRGB(this Color color) =>
        $"{Mathf.RoundToInt(color.r * 255):X2}{Mathf.RoundToInt(color.g * 255):X2}{Mathf.RoundToInt(color.b * 255):X2}";

    public static void Fade(this Material material, float alpha)
    {
        Color color = material.color;
        color.a = alpha;
        material.color = color;
    }

    public static void StopDOTween(this GameObject gameObject, object id) => DOTween.Kill(id);

    /// <summary>
    /// The object needs a Rigidbody, or this throws.
    /// </summary>
    public static void Throw(this Transform transform, Vector3 direction, float speed) =>
        transform.GetComponent<Rigidbody>().velocity = direction * speed;

    public static void Disable(this Button button, float duration)
    {
        button.interactable = false;
        // The button comes back on after the delay even if other code disabled it in the meantime.
        DOVirtual.DelayedCall(duration, () => button.interactable = true);
    }
}
