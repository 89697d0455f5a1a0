using UnityEngine;

/// <summary>
/// The splash screen shown while the game loads.
/// </summary>
public class Splash
{
    public static void Hide()
    {
        GameObject.Find("/CONSTANTS/Splash").SetActive(false);
    }
}
