/*
 * Base form that, on load, applies the shared window font and, when no owner is set, the shared
 * owner window from UISettings, then runs the standard load handling.
 */
using System;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.Utils;
using System.Drawing;

namespace Autodesk.Intent.Common.UI
{
    public class CommonForm: Form
    {
        #region Form methods

        protected override void OnLoad(EventArgs e)
        {
            // Both run before base.OnLoad, so Load event handlers already see the new font and
            // owner.
            UpdateFont();
            UpdateOwner();
            base.OnLoad(e);
        }

        #endregion


        #region Virtual methods

        protected virtual void UpdateFont()
        {
            if (UISettings.CommonWindowFont != null)
                this.Font = UISettings.CommonWindowFont;
        }

        protected virtual void UpdateOwner()
        {
            // An owner assigned through Owner takes precedence.
            if (Owner == null && UISettings.CommonWindowOwner != null)
                WinAPI.SetWindowOwner(this.Handle, UISettings.CommonWindowOwner.Handle);
        }

        #endregion

    }
}
