/*
 * Decides whether a design may be edited, refusing a locked design first and then one with pending
 * edits in the design editor; the out reason holds a formatted user message on refusal or an empty
 * string on success.
 */
using System;
using System.Globalization;

using Autodesk.Intent.HostServices.Properties;
using Autodesk.Intent.UI.DesignEditor;

namespace Autodesk.Intent.HostServices
{
    public static class Utils
    {
        /// <summary>
        /// A null design throws ArgumentNullException; a design that is both locked and pending
        /// reports only the lock message.
        /// </summary>
        public static bool CanModifyDesign(Design design, out string reason)
        {
            if (design == null)
                throw new ArgumentNullException("design");

            if (design.IsLocked) 
            {
                reason = string.Format(CultureInfo.CurrentCulture, Resources.DesignIsLocked, design.Name);
                return false;
            }
            string reasonPending;
            if (DesignHasPendingEdits(design, out reasonPending)) 
            {
                reason = reasonPending;
                return false;
            }
            // default to success
            reason = String.Empty;
            return true;
        }


        public static bool DesignHasPendingEdits(Design design, out string pendingEditReason)
        {
            return DesignEditorInstance.HasPendingEdits(design, out pendingEditReason);

        }
    }
}
