/*
 * Snapshots and restores the color and shader of a renderer's materials, and changes those
 * materials' shader and alpha either at once or as tweens. GetMaterialSetting builds one
 * MaterialSetting per material. After ChangeShader, ChangeAlpha or ChangeAlphaSmooth, that array
 * can be passed to LoadMaterialSetting to put the captured values back. GetRenderer finds a
 * Renderer on an object or up to two levels below it, and SetVisible uses it to turn rendering on
 * or off.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class MaterialSetting
{
    #region Fields
    private Material _material;

    private Color _color;

    private Shader _shader;
    #endregion

    public Color Color => _color;
    public Shader Shader => _shader;

    public MaterialSetting(Material material)
    {
        _material = material;
        _color = material.color;
        _shader = material.shader;
    }

    /// <summary>
    /// Writes back the color and shader captured in the constructor to the same material, which
    /// undoes any later shader swap or fade.
    /// </summary>
    public void Reset()
    {
        _material.color = _color;
        _material.shader = _shader;
    }
}

public static class AlphaChanger
{
    public static MaterialSetting[] GetMaterialSetting(this Renderer renderer)
    {
        return renderer.materials.Select(material => new MaterialSetting(material)).ToArray();
    }

    /// <summary>
    /// Each setting already holds its own material, so restoring walks only the array; pass the
    /// array that GetMaterialSetting returned for this renderer.
    /// </summary>
    public static void LoadMaterialSetting(
        this Renderer renderer,
        MaterialSetting[] settings)
    {
        foreach (MaterialSetting setting in settings)
            setting.Reset();
    }

    /// <summary>
    /// Checks the object itself first. It then checks each direct child in order, and for a child
    /// without a renderer, that child's direct children. Deeper descendants are not searched, and
    /// null comes back when nothing is found.
    /// </summary>
    public static Renderer GetRenderer(this GameObject gameObject)
    {
        if (gameObject.GetComponent<Renderer>() != null)
        {
            return gameObject.GetComponent<Renderer>();
        }
        else
        {
            // Cannot find renderer in main gameobject, so it will search it in child objects.
            int count = gameObject.transform.childCount;

            for (int i = 0; i < count; i++)
            {
                GameObject child = gameObject.transform.GetChild(i).gameObject;

                // Checking if child object has renderer, then returns it.
                if (child.GetComponent<Renderer>() != null)
                {
                    return child.GetComponent<Renderer>();
                }
                else
                {
                    // Checking if child object's child has renderer, then returns it.
                    if (child.transform.childCount > 0)
                    {
                        int length = child.transform.childCount;
                        for (int j = 0; j < length; j++)
                        {
                            GameObject subChildObj = child.transform.GetChild(j).gameObject;

                            if (subChildObj.GetComponent<Renderer>() != null)
                            {
                                return subChildObj.GetComponent<Renderer>();
                            }
                        }
                    }
                    else
                    {
                        // Logged once for each direct child that has neither a renderer nor
                        // children of its own, after which the search moves on to the next child.
                        Debug.LogError(gameObject.name + " doesn't have renderer nor child");
                    }
                }
            }
        }

        return null;
    }

    public static void ChangeShader(this Renderer renderer, Shader shader)
    {
        foreach (Material material in renderer.materials)
            material.shader = shader;
    }

    public static void ChangeAlpha(this Renderer renderer, float value)
    {
        foreach (Material material in renderer.materials)
            material.Fade(value);
    }

    public static void ChangeAlphaSmooth(
       this Renderer renderer,
       float fadeValue,
       float duration,
       AnimationCurve ease,
       float delay = 0)
    {
        // Each material gets its own tween with the same curve, duration and delay, and nothing is
        // returned to the caller.
        foreach (Material material in renderer.materials)
            material.DOFade(fadeValue, duration).SetEase(ease).SetDelay(delay);
    }

    public static void SetVisible(this GameObject gameObject, bool state)
    {
        // Needs the object, a child or a grandchild to carry a Renderer, because the result of
        // GetRenderer is dereferenced directly.
        gameObject.GetRenderer().enabled = state;
    }
}
