using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// Static methods for controlling and investigating the Look And Feel application of windows
    /// forms controls
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed")]
    public static class LookAndFeel
    {
        /// <summary>
        /// Visual styles must be turned on only once per process, so this flag guards the call.
        /// </summary>
        static bool ThemesEnabled;

        /// <summary>
        /// Simple method to enable display of XP themes.
        /// </summary>
        public static void EnableXPThemes()
        {
            if (!ThemesEnabled)
            {
                Application.EnableVisualStyles();
                // Processes pending messages so the new styles take effect before later UI is
                // built.
                Application.DoEvents();

                ThemesEnabled = true;
            }
        }

        /// <summary>
        /// Turns on the system look and feel for all buttons and group boxes under the control.
        /// </summary>
        /// <param name="topLevelControl">The top level control.</param>
        /// <remarks>Only button controls which do not display an image are affected by the call.
        /// In other words, only the standard Windows buttons will display the enhanced look and
        /// feel.</remarks>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Argument is validated at the top of the method.")]
        public static void RecursivelyApplyWinXpLookAndFeel(Control topLevelControl)
        {
            if (topLevelControl == null)
                throw new ArgumentNullException("topLevelControl");

            foreach (Control control in topLevelControl.Controls)
            {
                ButtonBase control1 = control as ButtonBase;
                // Image buttons keep their style; only plain Standard ones change to System.
                if (control1 != null && control1.Image == null)
                {
                        if (control1.FlatStyle == FlatStyle.Standard)
                        {
                            control1.FlatStyle = FlatStyle.System;
                        }
                }
                else
                {
                    GroupBox control2 = control as GroupBox;
                    if (control2 != null && control2.FlatStyle == FlatStyle.Standard)
                    {

                        control2.FlatStyle = FlatStyle.System;

                    }
                }

                // Recurses into every container, including buttons and group boxes that hold
                // children.
                if (control.Controls.Count > 0)
                {
                    RecursivelyApplyWinXpLookAndFeel(control);
                }
            }
        }

        /// <summary>Disposable class that sets the mouse cursor to the default 
        /// wait cursor and reverts it back to the original cursor when the
        /// instance is disposed.</summary>
        /// <seealso cref="Cursor.Current"/>
        /// <seealso cref="Cursors.WaitCursor"/>
        public sealed class WaitCursor : IDisposable
        {
            private bool usingStatusMsg;
            private readonly Cursor savedCursor;

            /// <summary>Saves the initial <see cref="Cursor.Current"/> property
            /// and changes it to <see cref="Cursors.WaitCursor"/>.</summary>
            public WaitCursor()
                : this(null)
            {
            }

            /// <summary>
            /// Saves the initial <see cref="Cursor.Current"/> property
            /// and changes it to <see cref="Cursors.WaitCursor"/>.
            /// </summary>
            /// <param name="statusMsg">The status message.</param>
            public WaitCursor(string statusMsg)
            {
                // Save before switching so Dispose restores what was showing, not a fixed default.
                savedCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                // Only records that a message was given; the text itself is not stored.
                if (statusMsg != null)
                    usingStatusMsg = true;
            }


            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                // Restores only on explicit Dispose; there is no finalizer, so skipping Dispose
                // leaves the wait cursor.
                if (disposing)
                {
                    Cursor.Current = savedCursor;
                }
            }

            #endregion
        }
    }
}
