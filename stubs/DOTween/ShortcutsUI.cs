// Stand-in for Demigiant's DOTween (DG.Tweening): colour, fade and fill shortcut tweens for UI graphics, images and materials.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration) =>
            ShortcutExtensions.Core(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration,
                (t, e) => t.startValue + (t.endValue - t.startValue) * e);

        public static TweenerCore<Color> DOFade(this Graphic target, float endValue, float duration) =>
            ShortcutExtensions.Core(target, () => target.color, v => target.color = v, default, duration,
                (t, e) => WithAlpha(t.startValue, t.startValue.a + (endValue - t.startValue.a) * e));

        public static TweenerCore<Vector3> DOOffset(this Material target, Vector2 endValue, float duration) =>
            DOTween.To(() => target.mainTextureOffset, v => target.mainTextureOffset = v, endValue, duration).SetTarget(target);

        public static TweenerCore<Color> DOFade(this Material target, float endValue, float duration) =>
            ShortcutExtensions.Core(target, () => target.color, v => target.color = v, default, duration,
                (t, e) => WithAlpha(t.startValue, t.startValue.a + (endValue - t.startValue.a) * e));
    }
}
