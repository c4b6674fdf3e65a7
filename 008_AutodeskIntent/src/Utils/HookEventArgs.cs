using System;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// Event arguments for WndProcHook.HookCodeReceived
    /// </summary>
    public class HookEventArgs : EventArgs
    {
        /// <summary>
        /// These fields are internal, so code outside this assembly cannot read them.
        /// </summary>
        internal Int32 HookCode;
        internal IntPtr wParam;
        internal IntPtr lParam;
    }
}
