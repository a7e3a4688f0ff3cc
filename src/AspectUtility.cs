/*
 * The screen area the game draws in: the largest 16:9 rectangle that fits the screen (bars on the
 * sides of a wider screen, above and below on a taller one).
 */
using UnityEngine;

public static class AspectUtility
{
    public static int screenWidth
    {
        get
        {
            // Wider than 16:9 (width * 9 > height * 16): the height is whole, the width follows it.
            return IsWiderThanWanted() ? Screen.height * 16 / 9 : Screen.width;
        }
    }

    public static int screenHeight
    {
        get
        {
            return IsWiderThanWanted() ? Screen.height : Screen.width * 9 / 16;
        }
    }

    private static bool IsWiderThanWanted()
    {
        return Screen.width * 9 > Screen.height * 16;
    }
}
