/*
 * Converts screen fractions to whole pixels by truncating: 0.25 of a 1920-pixel width gives 480.
 */
using UnityEngine;

public static class GUIUtils
{
    public static int ScreenPixelsFromWidthPercentage(float percentage)
    {
        return (int)(Screen.width * percentage);
    }

    public static int ScreenPixelsFromHeightPercentage(float percentage)
    {
        return (int)(Screen.height * percentage);
    }
}
