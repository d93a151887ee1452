/*
 * Adds a RectTransform accessor to components and a linear remap of a float between ranges.
 */
using UnityEngine;

public static class ComponentExtensions
{

    public static RectTransform rectTransform(this Component cp)
    {
        return cp.transform as RectTransform;
    }
    
    /// <summary>
    /// Example: 5 in the range 0..10 maps to 50 in 0..100.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
