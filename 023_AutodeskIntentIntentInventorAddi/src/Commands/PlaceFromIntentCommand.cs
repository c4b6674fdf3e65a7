/*
 * Adapts the host services place-from-Intent command to the add-in. The constructor wraps it,
 * CreateDialog adopts its dialog as m_dlg, and closing the part editor either commits or rolls
 * back the placement. The wrapped command holds the undo scope, which ClosePartEditor ends on OK
 * or aborts on cancel, and Dispose releases it.
 */
using System;
using Autodesk.Intent.HostServices.Commands;
using static Autodesk.Intent.Common.UI.Dialogs.AddChildDialog;
using Autodesk.Intent.Utils;
using static Autodesk.Intent.UI.PartEditor.PartEditorDialog;
using Autodesk.Intent.IntentInventor.Addin.UI;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    /// <summary>
    /// Creates part from Intent  part
    /// </summary>
    internal class PlaceFromIntentCommand : InteractiveCommand, IDisposable
    {
        #region Fields

        Autodesk.Intent.HostServices.Commands.PlaceFromIntentCommand m_hostCommand;
        #endregion

        public PlaceFromIntentCommand(Part parent)
        {
            // The wrapped command gets the parent part, the add-in's error reporter and
            // InventorInteractionEvents.
            m_hostCommand = new Autodesk.Intent.HostServices.Commands.PlaceFromIntentCommand(
                parent,
                TheAddin.ShowLastError,
                InventorInteractionEvents);
            m_hostCommand.SetAsWindowOwner = TheAddin.SetAsWindowOwner;
            // Without this subscription, the part editor's OK or cancel would never reach
            // ClosePartEditor.
            m_hostCommand.PartEditorDialogClosed += new EventHandler<PartEditorDialogClosedEventArgs>(m_command_PartEditorDialogClosed);
        }

        #region #### overrides ####
        protected override void CreateDialog()
        {
            // The host builds the dialog with OnInsertDesign as its insert action; m_dlg must then
            // refer to it so that Close and Show below act on that dialog.
            m_hostCommand.CreateDialog(m_hostCommand.OnInsertDesign);
            // replace the Dialog 
            m_dlg = m_hostCommand.Dialog;
        }

        protected override void OnTerminate()
        {
            m_hostCommand.OnTerminate();
            // Returns focus to the Inventor main window after the host command ends.
            WinAPI.SetForegroundWindow(TheAddin.MainFrameHandle);
        }
        #endregion

        #region #### methods ####

        void ClosePartEditor(bool okButtonClicked, Part contextPart)
        {
            if (okButtonClicked)
            {
                // On OK, the command is stopped and the dialog closed before the undo step is
                // committed and the new part selected.
                StopCommand();

                // close the dialog
                if (m_dlg != null) m_dlg.Close();

                m_hostCommand.EndUndo();

                // refresh the Intent browser and select the new Part
                IntentModelBrowser.SetSelectedPart(contextPart);

                // set the Autodesk.Inventor window as active
                WinAPI.SetForegroundWindow(TheAddin.MainFrameHandle);
            }
            else
            {
                // the user canceled, keep the dialog active
                m_hostCommand.AbortUndo();

                // show  the dialog again
                if (m_dlg != null) m_dlg.Show();
            }
        }
        #endregion

        #region #### event handlers ####
        void m_command_PartEditorDialogClosed(object sender, PartEditorDialogClosedEventArgs e)
        {
            ClosePartEditor(e.IsOkButtonClicked, e.ContextPart);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            m_hostCommand.Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
