using System;
using System.Globalization;
using Autodesk.Intent.UI.DesignEditor.Commands;
using System.Windows.Forms;
using Autodesk.Intent.UI.DesignEditor.Properties;

namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    /// <summary>
    /// Utility class containing common code used by both PromoteDesignCommand and
    /// DemoteDesignCommand.
    /// </summary>
    internal static class PromoteDemoteDesignUtil
    {
        /// <summary>
        /// Utility method that encapsulates most of the common code of promoting/demoting a 
        /// design. It saves a design if necessary. If the design tab, if any, is overwritten
        /// then the design is updated to be the reloaded tab design.
        /// </summary>
        /// <param name="designTab">The design edit form in the Design Editor or null if one isn't open.</param>
        /// <param name="canceledFormat">A string format that the user is displayed if they cancel the save operation.</param>
        /// <param name="design">The current selected design or null if none is selected.</param>
        /// <returns>True if the operation should continue; false otherwise.</returns>
        internal static bool SaveIfNecessary(DesignEditForm designTab, string canceledFormat, ref Design design)
        {
            // With no open tab there is nothing unsaved in the editor, so the operation goes on
            // with the design unchanged.
            if (designTab == null)
                return true;

            // If the tab needs to be saved, save it.
            if (designTab.NeedsSave)
            {
                // The tab's design replaces the caller's selection so that the save and any
                // message refer to what is actually shown.
                design = designTab.Design;

                SaveCommand cmd = new SaveCommand(design);
                // The save goes through the tab's command path, so the user may cancel it;
                // Completed is false when the save does not finish.
                designTab.RaiseCommand(cmd);

                // If the save operation failed...
                if (!(cmd.Completed))
                {
                    // Notify the user and return.
                    String reason = String.Format(CultureInfo.CurrentCulture, canceledFormat, design.Name);

                    // canceledFormat must take the design name as its first argument.
                    MessageBox.Show(reason, Resources.DesignEditor_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // A cancelled or failed save stops the promote or demote so that no unsaved
                    // state is acted on.
                    return false;
                }

                // Get the possibly new design...
                design = designTab.Design;

                // Validate the design...
                if ((design == null) || !design.IsValid)
                {
                    // Warn the user if there is a design but it is not valid...
                    if (design != null)
                    {
                        // This message always uses the demote format, even when a promote is
                        // running.
                        String reason = String.Format(CultureInfo.CurrentCulture, Resources.InvalidDesignDemote_Format, design.Name);
                        MessageBox.Show(reason, Resources.DesignEditor_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // A null design after saving also stops the operation, but without a message.
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Saves the design, refreshes the editor's model and data, then reloads the tab.
        /// DesignEditorDialog.Instance is used without a null check, so an editor must be open.
        /// </summary>
        internal static void Update(DesignEditForm designTab, Design design)
        {
            // Save the changes...
            design.Save();

            // Refresh the tree and other various UI bits.
			DesignEditorDialogInstance.UpdateModel();
            // The model is updated before the data refresh so that the tree is built from the
            // updated model.
            DesignEditorDialog.Instance.RefreshData(true);

            // If necessary, reload the tab...
            if (designTab != null)
            {
                // The tab is reloaded last so that it picks up the saved design and the refreshed
                // model.
                designTab.Reload();
            }
        }
    }
}
