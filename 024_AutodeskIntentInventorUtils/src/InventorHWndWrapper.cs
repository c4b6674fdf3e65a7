namespace Autodesk.Intent.InventorUtils
{
    using System;
    using System.Windows.Forms;
    using Inventor;

    /// <summary>
    /// Wraps the Inventor main HWND to expose it as IWin32Window.
    /// </summary>
    public class InventorHWndWrapper : IWin32Window
    {
        /// <summary>
        /// The handle is read once, when the object is built, so a later change of the main frame
        /// is not seen.
        /// </summary>
        readonly IntPtr _inventorFrameWnd;

        /// <summary>
        /// Instances a new of this class.
        /// </summary>
        /// <param name="app">The Inventor application.</param>
        /// <exception cref="System.ArgumentNullException">if app is null.</exception>
        public InventorHWndWrapper(Inventor.Application app)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            // MainFrameHWND is an integer handle; it is wrapped so it can be used as a WinForms
            // dialog owner.
            _inventorFrameWnd = new IntPtr(app.MainFrameHWND);
        }

        #region IWin32Window Members

        /// <summary>
        /// Gets the handle to the window represented by the implementer.
        /// </summary>
        /// <returns>
        /// A handle to the window represented by the implementer.
        /// </returns>
        public IntPtr Handle
        {
            get
            {
                return _inventorFrameWnd;
            }
        }

        #endregion
    }
}
