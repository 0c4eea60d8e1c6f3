/*
 * Depth-first search of a transform's descendants by name; each child is checked before its own
 * subtree, and the transform itself is never matched.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static Transform FindChildByName(this Transform t, string name)
    {
        foreach (Transform child in t)
        {
            if (child.name == name)
                return child;
            Transform found = child.FindChildByName(name);
            if (found != null)
                return found;
        }
        return null;
    }
}
