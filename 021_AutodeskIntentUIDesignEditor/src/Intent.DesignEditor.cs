using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Intent.UI.DesignEditor;
using Autodesk.Intent.UI.DesignEditor.Commands;
using Autodesk.Intent.UI.DesignEditor.Properties;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Globalization;

namespace Autodesk.Intent.UI.DesignEditor
{
	/// <summary>
    /// Wrapper around DesignEditorDialog that makes its Instance available to solvers
    /// and processors.
	/// </summary>
    public static class DesignEditorInstance
    {
        /// <summary>
        /// Checks if the model has been modified
        /// </summary>
        /// <param name="design">The design to use for testing modified state</param>
        /// <returns>True, if there are pending edits</returns>
        public static Boolean IsModified(Design design)
        {
            if (design == null)
                throw new ArgumentNullException("design");

            // Without a Design Editor there is nothing to ask, so an open editor is the only
            // source of a true result; the design's own IsModified flag is not consulted here.
            bool result = false;
            // Check to see if the Design Editor is up.
            if (DesignEditorDialog.Instance != null)
            {
                result = DesignEditorDialog.Instance.Controller.DesignIsModified(design.Name);
            }
            return result;
        }

        /// <summary>
        /// Lets caller know if there are pending edits on design report.
        /// </summary>
        /// <param name="design">The design to use for testing modified state</param>
        /// <param name="pendingEditReason">Will contain a reason for why there are pending edits.
        /// For example: "Part1 has pending edits."</param>
        /// <returns>True, if there are pending edits</returns>
        /// <exception cref="ArgumentNullException">If the supplied design is null.</exception>
        public static bool HasPendingEdits(Design design, out string pendingEditReason)
        {
            if (design == null)
                throw new ArgumentNullException("design");

            if (IsModified(design))
            {
                // The reason text comes from a culture-aware resource format with the design name
                // as its single argument.
                pendingEditReason = String.Format(CultureInfo.CurrentCulture, Resources.DesignHasPendingEdits, design.Name);
                return true;
            }
            // Callers always get a non-null reason, empty when there are no pending edits.
            pendingEditReason = String.Empty;
            return false;
        }

		/// <summary>
		/// Refreshes the Design Editor, or does nothing if DesignEditorDialog.Instance is null.
		/// </summary>
		/// <param name="loadingDesignsHandler">
		/// Optional delegate that is called just prior to the Libraries scan.
		/// </param>
		/// <param name="updatingDesignEditorHandler">
		/// Optional delegate that is called just prior to the DesignEditor refresh.
		/// </param>
		public static void RefreshDesignEditor( MethodInvoker loadingDesignsHandler, MethodInvoker updatingDesignEditorHandler )
		{
			if ( DesignEditorDialog.Instance != null )
			{
				if ( loadingDesignsHandler != null )
				{
					loadingDesignsHandler();
				}
				// The libraries are rescanned before the editor refresh so that the refresh sees
				// the rescanned designs; each handler runs just before its own step.
				IntentAPI.Instance.Libraries.RescanAll();
				if ( updatingDesignEditorHandler != null )
				{
					updatingDesignEditorHandler();
				}
			    // The whole refresh is skipped when no editor is open, including both handlers and
			    // the rescan.
			    DesignEditorDialog.Instance.Controller.RefreshDesignEditor( true );
			}
		}

        /// <summary>
        /// Closes all open tabs in the Design Editor.  (Assumes save changes = false, which
        /// is important because no one should block waiting on this operation.)
        /// </summary>
        public static void CloseAllTabs()
        {
            if (DesignEditorDialog.Instance != null)
            {
                // This closes tabs without saving, so unsaved edits in open tabs are dropped.
                DesignEditorDialog.Instance.Controller.CloseAllTabs();
            }
        }

		/// <summary>
		/// Checks to see if the in-memory copy of the given Design has modifications that
		/// need to be saved, or has no linkage to a file on disk that needs to be saved.
		/// </summary>
		/// <param name="des">The Design object to inspect</param>
		/// <returns>True, if the given Design needs to be saved.</returns>
        public static bool NeedsSave(Design des)
        {
            if (des == null)
                throw new ArgumentNullException("des");

            // Check to see if the Design Editor is up.
            if (DesignEditorDialog.Instance != null)
            {
                // With the editor open, its controller decides by name, and the flags checked
                // below are not used.
                return DesignEditorDialog.Instance.Controller.DesignNeedsSave(des.Name);
            }

            // Otherwise, Intent is in normal non-design-editor mode.

            // if this part has been modified or if the part has never been saved
            if (((des.IsModified == true)||(des.LoadPath == null))
            // and the part is not a system part 
                && (des.IsSystem != true) && (des.IsLocked != true))
            {
                // A design needs saving if it was modified or never saved (no LoadPath), and only
                // if it is neither system nor locked.
                return true;
            }
            // if the part hasn't been changed
            return false;
        }

		/// <summary>
		/// Checks to see if the in-memory copy of the given Function has modifications that
		/// need to be saved, or has no linkage to a file on disk that needs to be saved.
		/// </summary>
		/// <param name="fun">The Function object to inspect</param>
		/// <returns>True, if the given Function needs to be saved.</returns>
        public static bool NeedsSave(Function fun)
        {
            if (fun == null)
                throw new ArgumentNullException("fun");

            // Check to see if the Design Editor is up.
            if (DesignEditorDialog.Instance != null)
            {
                // With the editor open, the controller decides by name, and the system and locked
                // checks below are skipped.
                return DesignEditorDialog.Instance.Controller.FunctionNeedsSave(fun.Name);
            }

            // if this part is a system part or it is locked it doesn't need saving
            if ((fun.IsSystem == true) || (fun.IsLocked == true))
            {
                // System and locked functions are ruled out first, so they report false even when
                // modified or never saved.
                return false;
            }

            // Otherwise, Intent is in normal non-design-editor mode.
            // if the part has been modified or has never been saved.
            else if ((fun.IsModified == true) || (fun.LoadPath == null))
            {
                return true;
            }

            // if the part hasn't been changed
            return false;
        }

		/// <summary>
		/// Saves the given Design, whether or not the Design Editor is open.
		/// If changes are made to a Design that is loaded in the Design Editor, 
        /// the Design Editor will automatically see the changes and update its displays.
		/// </summary>
		/// <param name="design">The Design object to save</param>
        public static void Save(Design design)
        {
            if (design == null)
                throw new ArgumentNullException("design");

            // Check to see if the Design Editor is up.
            if (DesignEditorDialog.Instance != null)
            {
                // The controller saves by Design object, so the editor and its open tab see the
                // same save.
                DesignEditorDialog.Instance.Controller.SaveDesign(design);
            }
            else
            {
                // With no editor open, the design saves itself directly.
                design.Save();
            }
        }

		/// <summary>
		/// Saves the given Function, whether or not the Design Editor is open.
		/// If changes are made to a Function that is loaded in the Design Editor, 
        /// the Design Editor will automatically see the changes and update its displays.
		/// </summary>
		/// <param name="function">The Function object to save</param>
        public static void Save(Function function)
        {
            if (function == null)
                throw new ArgumentNullException("function");

            // Check to see if the Design Editor is up.
            if (DesignEditorDialog.Instance != null)
            {
                // The controller saves by Function object, so the editor and its open tab see the
                // same save.
                DesignEditorDialog.Instance.Controller.SaveFunction(function);
            }
            else
            {
                function.Save();
            }
        }

        /// <summary>
        /// Freeze/unfreeze UI updates caused by ModelIndexChanged events
        /// If updates are enabled and disabled multiple times then the last
        /// value requested is the one that prevails.
        /// </summary>
        public static bool UpdatesEnabled
        {
            // This property has no getter. Without an open editor the value is dropped and is not
            // applied to a later editor.
            set
            {
                if (DesignEditorDialog.Instance != null)
                {
                    DesignEditorDialog.Instance.UpdatesEnabled = value;
                }
            }
        }

        /// <summary>
        /// Gets the list of pending designs that are specialized from the given adoptee design
        /// </summary>
        /// <param name="adoptedPartDesign">The adoptee part design. </param>
        /// <param name="pendingDesigns">The list of hidden designs waiting to change</param>
        public static void GetPendingDesigns(string adoptedPartDesign, IList<Design> pendingDesigns)
        {
			// The caller's list is only added to, never cleared, and is left unchanged when no
			// editor is open.
			if ( DesignEditorDialog.Instance != null )
			{
				// Loop through the designs that need to be saved.
                // check to see if a pending design is designed/specialized from an adoptee design.
                foreach (Design design in DesignEditorDialog.Instance.Controller.DesignsThatNeedSaving)
                {
                    // Check to see if the design that needs saving is derived from adopteeDesign and if it's a hidden design.
                    if (design.IsKindOf(adoptedPartDesign) && design.IsHidden)
                    {
								// Only hidden designs that are kinds of the given design name are
								// added; visible pending designs are skipped.
								pendingDesigns.Add(design);
                    }
                }
			}
        }

		/// <summary>
		/// Reloads Designs from disk, if they are open in the two-part design editor.
		/// </summary>
		/// <param name="designsToReload">
		/// A collection of DVA.Design instances to reload if they are open in the
		/// two-part design editor.
		/// </param>
		public static void ReloadDesigns( IEnumerable<Design> designsToReload )
		{
			if ( DesignEditorDialog.Instance != null )
			{
				DesignEditorController controller = DesignEditorDialog.Instance.Controller;
				// Designs that are not open in the editor are handed to the controller as well; it
				// reloads only open ones.
				foreach ( Design old_design in designsToReload )
				{
					controller.ReloadOpenDesign( old_design );
				}
			}
		}

		/// <summary>
		/// Reloads Designs from disk, if they are open in the two-part design editor.
		/// </summary>
		/// <param name="designNamesToReload">
		/// A collection of DVA.Design names to reload if they are open in the two-part design editor.
		/// </param>
		public static void ReloadDesigns( IEnumerable<string> designNamesToReload )
		{
			if ( DesignEditorDialog.Instance != null )
			{
				DesignEditorController controller = DesignEditorDialog.Instance.Controller;
				foreach ( string name in designNamesToReload )
				{
					// Reloading by name lets callers pass designs without holding Design objects;
					// names that are not open are handed over the same way.
					controller.ReloadOpenDesign( name );
				}
			}
		}
	}
}
