using UnityEngine;

/// <summary>
/// A set of helping methods for the UniWebView component. Most of the helping methods are offered to a 
/// better integration with iOS.
/// </summary>
public class UniWebViewHelper
{
    /// <summary>
    /// Check if the device is a Retina display iOS device.
    /// [This method is deprecated in 1.7.0. Use ScreenHeight() and ScreenWidth() and set inset based on that instead.]
    /// </summary>
    /// <returns>
    /// True if the device is a Retina display device. False if not.
    /// </returns>
    [System.Obsolete("RunningOnRetinaIOS() is deprecated in ver1.7.0. Use ScreenHeight() and ScreenWidth() and set inset based on that instead.", true)]
    public static bool RunningOnRetinaIOS() { return false; }
	
	/// <summary>
    /// Gets the device screen height.
    /// </summary>
    public static int screenHeight { get { return Screen.height; } }

    /// <summary>
    /// Gets the device screen width.
    /// </summary>
    public static int screenWidth { get { return Screen.width; } }
}
