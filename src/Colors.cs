/*
 * Holds a shared opaque black colour, with alpha 1.
 */
using UnityEngine;

public static class Colors
{
    public static Color black = new Color(0f, 0f, 0f, 1f);
}
