/*
 * Holds static methods for native and overlay dialogs that do nothing. The prompt returns the
 * default value, and the overlay always reports that it is inactive, not canceled and empty.
 */
using UnityEngine;

public class WebNativeDialog
{
    public static string OpenNativeStringDialog(string title, string defaultValue)
    {
        // Skip WebGL
        return defaultValue;
    }

    public static void SetUpOverlayDialog(string title, string defaultValue, string okBtnText, string cancelBtnText)
    {
    }

    public static bool IsOverlayDialogActive()
    {
        return false;
    }

    public static bool IsOverlayDialogCanceled()
    {
        return false;
    }

    public static string GetOverlayDialogValue()
    {
        return "";
    }
}
