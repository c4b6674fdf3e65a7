using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// The user32 window calls that WndProcHooker, the UI libraries and the add-ins use. Where user32
    /// is not there (Mono on Linux), SetWindowOwner, SendMessage and SetForegroundWindow fall back to
    /// Windows Forms.
    /// </summary>
    public static class WinAPI
    {
        public const int GWL_WNDPROC = -4;
        const int GWL_HWNDPARENT = -8;
        const uint EM_GETLINECOUNT = 0x00BA;

        public delegate Int32 WndProc(IntPtr hWnd, UInt32 msg, IntPtr wParam, Int32 lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr newLong);

        [DllImport("user32.dll")]
        public static extern Int32 CallWindowProc(IntPtr prevWndFunc, IntPtr hWnd, UInt32 msg, IntPtr wParam, Int32 lParam);

        [DllImport("user32.dll")]
        public static extern Int32 DefWindowProc(IntPtr hWnd, UInt32 msg, IntPtr wParam, Int32 lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern IntPtr SendMessage32(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        static extern bool SetForegroundWindow32(IntPtr hWnd);

        static bool HasUser32 { get { return Environment.OSVersion.Platform == PlatformID.Win32NT; } }

        /// <summary>
        /// Makes ownerHwnd the owner of the top-level window hwnd, so it stays above it and is
        /// minimized with it.
        /// </summary>
        public static void SetWindowOwner(IntPtr hwnd, IntPtr ownerHwnd)
        {
            if (HasUser32)
            {
                SetWindowLong(hwnd, GWL_HWNDPARENT, ownerHwnd);
                return;
            }
            Form form = Control.FromHandle(hwnd) as Form;
            Form owner = Control.FromHandle(ownerHwnd) as Form;
            if (form != null && owner != null && owner != form)
                form.Owner = owner;
        }

        /// <summary>
        /// Sends a window message. Without user32 only EM_GETLINECOUNT to a text box is answered
        /// (from the control itself); other messages give zero.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam)
        {
            if (HasUser32)
                return SendMessage32(hWnd, msg, wParam, lParam);
            TextBoxBase textBox = Control.FromHandle(hWnd) as TextBoxBase;
            // Lines are counted from the first line's number, which is 0 on .NET and 1 on Mono;
            // wrapped lines count, as with user32.
            if (msg == EM_GETLINECOUNT && textBox != null)
                return new IntPtr(textBox.GetLineFromCharIndex(textBox.TextLength) - textBox.GetLineFromCharIndex(0) + 1);
            return IntPtr.Zero;
        }

        /// <summary>
        /// Brings the window to the front. Without user32 only a form of this process can be, and
        /// false tells that the window is none.
        /// </summary>
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            if (HasUser32)
                return SetForegroundWindow32(hWnd);
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
                return false;
            form.Activate();
            return true;
        }
    }
}
