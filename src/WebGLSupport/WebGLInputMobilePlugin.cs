/*
 * Holds static methods for mobile input that do nothing. Register returns 0 and never invokes its
 * callback.
 */
using System;

namespace WebGLSupport
{
    internal class WebGLInputMobilePlugin
    {
        #region Plugin's API

        public static int WebGLInputMobileRegister(Action<int> OnTouchEnd)
        {
            return 0;
        }

        public static void WebGLInputMobileOnFocusOut(int id, Action<int> OnFocusOut)
        {
        }

        #endregion
    }
}
