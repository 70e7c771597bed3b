/*
 * Sorts the screen into an aspect pair by its height-to-width ratio and stores the pair in static
 * fields; a 1024 by 768 screen gives 0.75, which yields 4 and 3.
 */
using UnityEngine;

public class ScreenResolution : MonoBehaviour 
{
    public static int screenResolutionRate_Width;
    public static int screenResolutionRate_Height;

    public static void CalculateScreenResolutionRate()
    {
        // A ratio outside all three bands leaves the fields unchanged, at 0 before the first
        // match.
        if ((float)Screen.height / (float)Screen.width > 0.7f && (float)Screen.height / (float)Screen.width < 0.8f)
        {
            screenResolutionRate_Width = 4;
            screenResolutionRate_Height = 3;
        }
        else if ((float)Screen.height / (float)Screen.width > 0.6f && (float)Screen.height / (float)Screen.width < 0.65f)
        {
            screenResolutionRate_Width = 16;
            screenResolutionRate_Height = 10;
        }
        else if ((float)Screen.height / (float)Screen.width > 0.5325f && (float)Screen.height / (float)Screen.width < 0.5925f)
        {
            screenResolutionRate_Width = 16;
            screenResolutionRate_Height = 9;
        }
    }
}
