using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// Class for hooking the window proc of a window.
    /// </summary>
    public static class WndProcHooker
    {
        /// <summary>
        /// Hooks the window proc of a specified window and holds its callback
        /// </summary>
        /// <param name="hWnd">handle of the window to hook</param>
        /// <param name="callback">callback to attach to window</param>        
        [CLSCompliant(false)]
        public static void HookWndProc(IntPtr hWnd, WndProcCallback callback)
        {
            // A second hook on the same handle reuses the record and only swaps the callback, so
            // the window procedure is never chained twice.
            HookedProcInformation hpro = null;
            if (hwndDict.ContainsKey(hWnd))
            {
                hpro = hwndDict[hWnd];
            }
            if (hpro == null)
            {
                // Every record shares WindowProc. A zero handle is stored without SetHook, because
                // Unhook would throw on it.
                hpro = new HookedProcInformation(hWnd, WindowProc);
                if (hWnd != IntPtr.Zero) //Otherwise Unhook will fail.
                    hpro.SetHook();
            }
            hwndDict[hWnd] = hpro;
            hpro.callback = callback;
        }

        /// <summary>
        /// This is the windowproc which calls the saved callback. 
        /// </summary>
        private static Int32 WindowProc(IntPtr hwnd, UInt32 msg, IntPtr wParam, Int32 lParam)
        {
            // Messages are routed by handle. A handle that is no longer in the table falls through
            // to DefWindowProc, not to the old procedure.
            if (hwndDict.ContainsKey(hwnd))
            {
                HookedProcInformation hpro = hwndDict[hwnd];
                WndProcCallback callback = hpro.callback;
                bool handled = false;
                Int32 res = callback(hwnd, msg, wParam, lParam, ref handled);
                // When the callback sets handled, its result goes back to Windows and the old
                // procedure is skipped.
                if (handled) return res;
                return hpro.CallOldWindowProc(hwnd, msg, wParam, lParam);
            }
            return WinAPI.DefWindowProc(hwnd, msg, wParam, lParam);
        }

        /// <summary>
        /// Restores the action of the hooked window's window proc back to the default.
        /// </summary>
        /// <param name="hWnd">The handle of the window to unhook</param>
        public static void UnhookWndProc(IntPtr hWnd)
        {
            // Throws ArgumentException for a handle that was never hooked.
            HookedProcInformation hpro = null;
            if (hwndDict.ContainsKey(hWnd))
            {
                hpro = hwndDict[hWnd];
            }
            if (hpro == null)
            {
                throw new ArgumentException("No hook exists for this control");
            }
            // Clearing the callback first means a message that arrives while unhooking cannot
            // reach a stale callback.
            hpro.callback = null;
            hpro.Unhook();
            hwndDict.Remove(hWnd);
        }

        /// <summary>
        /// Maintains the window proc for a window which is hooked
        /// </summary>
        private class HookedProcInformation
        {
            /// <summary>
            /// Callback method to call instead of actual window proc.
            /// </summary>
            public WndProcCallback callback;

            private IntPtr oldWndProc;
            /// <summary>
            /// Holding the delegate in a field keeps it alive; the native function pointer made
            /// from it is valid only while the delegate is not collected.
            /// </summary>
            private WinAPI.WndProc newWndProc;
            private IntPtr hwnd;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="hWnd">Handle of the window being hooked</param>
            /// <param name="newWndProc">The new hook procedure</param>
            public HookedProcInformation(IntPtr hWnd, WinAPI.WndProc newWndProc)
            {
                hwnd = hWnd;
                this.newWndProc = newWndProc;

            }

            /// <summary>
            /// Sets the hook for the window
            /// </summary>
            public void SetHook()
            {
                if (hwnd == IntPtr.Zero)
                    throw new InvalidOperationException("Handle for control has not been created");
                IntPtr ptr = Marshal.GetFunctionPointerForDelegate(newWndProc);
                // SetWindowLong returns the previous procedure, which is kept for
                // CallOldWindowProc and for Unhook.
                this.oldWndProc = WinAPI.SetWindowLong(hwnd, WinAPI.GWL_WNDPROC, ptr);
            }

            /// <summary>
            /// Removes the hook for the window
            /// </summary>
            public void Unhook()
            {
                if (hwnd == IntPtr.Zero)
                    throw new InvalidOperationException("Handle for control has not been created");
                // Puts back the procedure saved by SetHook. This throws for a zero handle, which
                // is why HookWndProc skips SetHook for one.
                WinAPI.SetWindowLong(hwnd, WinAPI.GWL_WNDPROC, this.oldWndProc);
            }

            /// <summary>
            /// Calls the actual window  proc for the window
            /// </summary>            
            public Int32 CallOldWindowProc(IntPtr hWnd, UInt32 msg, IntPtr wParam, Int32 lParam)
            {
                return WinAPI.CallWindowProc(this.oldWndProc, hWnd, msg, wParam, lParam);
            }
        }

        /// <summary>
        /// Handle to hookedprocinformation mapping
        /// </summary>
        private static Dictionary<IntPtr, HookedProcInformation> hwndDict = new Dictionary<IntPtr, HookedProcInformation>();

        /// <summary>
        /// Delegate used to callback to intercepted windowproc  messages
        /// </summary>
        /// <param name="hwnd">The window to which the specified message was directed</param>
        /// <param name="msg">The message</param>
        /// <param name="wParam">Any additional message-specific information</param>
        /// <param name="lParam">Any additional message-specific information</param>
        /// <param name="handled">Set to true to indicate that message has been handled and that only lresult is to be returned</param>       
        /// <returns>Return code for the windowproc</returns>
        [CLSCompliant(false)]
        public delegate Int32 WndProcCallback(IntPtr hwnd, UInt32 msg, IntPtr wParam, Int32 lParam, ref bool handled);
    }
}
