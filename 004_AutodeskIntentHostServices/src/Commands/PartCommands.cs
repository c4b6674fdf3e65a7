using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.HostServices.Properties;
using Autodesk.Intent.UI.PartEditor;

namespace Autodesk.Intent.HostServices.Commands
{
    /// <summary>
    /// Edits the parameters of a part in the part editor. The command is active from CreateDialog
    /// to OnTerminate, which updates the model and the host's browser.
    /// </summary>
    public class PartEditorCommand : Command
    {
        private readonly IntentModelUpdater updater;
        private readonly Part part;
        private readonly Control browser;

        public PartEditorCommand(IntentModelUpdater updater, Part part, Control browser)
        {
            this.updater = updater;
            this.part = part;
            this.browser = browser;
        }

        /// <summary>
        /// The part editor of the part (the root part when none is given); closedHandler, when
        /// given, hears how it closed.
        /// </summary>
        public Form CreateDialog(EventHandler<PartEditorDialog.PartEditorDialogClosedEventArgs> closedHandler)
        {
            PartEditorDialog dialog = new PartEditorDialog(part ?? IntentAPI.Instance.ActiveRoot);
            dialog.Text = string.Format(CultureInfo.CurrentCulture, Resources.PartEditorDlgCaptionFmt, dialog.ContextPart.RefChain.Last);
            if (closedHandler != null)
                dialog.PartEditorDialogClosed += closedHandler;
            TheActiveCommand = this;
            return dialog;
        }

        public void OnTerminate()
        {
            if (TheActiveCommand == this)
                TheActiveCommand = null;
            if (updater != null)
                updater.UpdateIntentModel(false, false);
            if (browser != null)
                browser.Refresh();
        }

        protected override void OnExecute()
        {
            using (Form dialog = CreateDialog(null))
                dialog.ShowDialog();
            OnTerminate();
        }
    }

    /// <summary>
    /// Adds a child to a part: the user picks a design in the add child dialog, a dynamic child
    /// of it is added (in an undo group) and opened in the part editor. How the part editor closed
    /// is passed on through PartEditorDialogClosed; the host then keeps the child (EndUndo) or
    /// drops it (AbortUndo).
    /// </summary>
    public class PlaceFromIntentCommand : Command, IDisposable
    {
        private readonly Part parent;
        private readonly Action<object> showLastError;
        private readonly object interactionEvents;
        private UndoGroup undo;

        public PlaceFromIntentCommand(Part parent, Action<object> showLastError, object interactionEvents)
        {
            this.parent = parent;
            this.showLastError = showLastError;
            this.interactionEvents = interactionEvents;
        }

        /// <summary>
        /// Lets the host own the dialogs the command opens.
        /// </summary>
        public Action<Form> SetAsWindowOwner { get; set; }

        /// <summary>
        /// The add child dialog, once CreateDialog made it.
        /// </summary>
        public Form Dialog { get; private set; }

        public event EventHandler<PartEditorDialog.PartEditorDialogClosedEventArgs> PartEditorDialogClosed;

        public void CreateDialog(EventHandler<AddChildDialog.InsertDesignEventArgs> insertDesignHandler)
        {
            AddChildDialog dialog = new AddChildDialog();
            dialog.InsertDesign += insertDesignHandler;
            if (SetAsWindowOwner != null)
                SetAsWindowOwner(dialog);
            Dialog = dialog;
            TheActiveCommand = this;
        }

        public void OnInsertDesign(object sender, AddChildDialog.InsertDesignEventArgs e)
        {
            PerformInsertDesign(e.DesignToInsert, false);
        }

        /// <summary>
        /// Adds a child of the design to the part and opens it in the part editor: modal, or
        /// modeless (the host interacts with its window meanwhile).
        /// </summary>
        public void PerformInsertDesign(Design design, bool modeless)
        {
            Part target = parent ?? IntentAPI.Instance.ActiveRoot;
            string name = IntentAPI.Instance.Utilities.UniqueName(design.Name);
            Part child;
            undo = new UndoGroup(name);
            try
            {
                target.GetDynamicRules().AddChild(name, design);
                child = target[name].ToPart();
            }
            catch (IntentException ex)
            {
                AbortUndo();
                if (showLastError == null)
                    throw;
                showLastError(ex);
                return;
            }
            PartEditorDialog editor = new PartEditorDialog(child);
            editor.PartEditorDialogClosed += OnPartEditorDialogClosed;
            editor.PartEditorControl.InventorInteractionEventsObject = interactionEvents;
            if (SetAsWindowOwner != null)
                SetAsWindowOwner(editor);
            if (modeless)
            {
                editor.Show(Dialog);
            }
            else
            {
                using (editor)
                    editor.ShowDialog(Dialog);
            }
        }

        private void OnPartEditorDialogClosed(object sender, PartEditorDialog.PartEditorDialogClosedEventArgs e)
        {
            EventHandler<PartEditorDialog.PartEditorDialogClosedEventArgs> handler = PartEditorDialogClosed;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Keeps the added child.
        /// </summary>
        public void EndUndo()
        {
            if (undo != null)
                undo.End();
            ReleaseUndo();
            IntentModelUpdater.Instance.UpdateIntentModel(false, false);
        }

        /// <summary>
        /// Drops the added child.
        /// </summary>
        public void AbortUndo()
        {
            if (undo != null)
                undo.Abort();
            ReleaseUndo();
        }

        private void ReleaseUndo()
        {
            if (undo != null)
                undo.Dispose();
            undo = null;
        }

        /// <summary>
        /// Ends the command; a child still pending is kept or dropped by the host (EndUndo or
        /// AbortUndo), which may stop the command first.
        /// </summary>
        public void OnTerminate()
        {
            if (TheActiveCommand == this)
                TheActiveCommand = null;
        }

        /// <summary>
        /// Runs the whole command itself: OK in the part editor keeps the child and closes the
        /// add child dialog, Cancel drops the child.
        /// </summary>
        protected override void OnExecute()
        {
            EventHandler<PartEditorDialog.PartEditorDialogClosedEventArgs> finish = (s, e) =>
            {
                if (!e.IsOkButtonClicked)
                {
                    AbortUndo();
                    return;
                }
                EndUndo();
                Dialog.Close();
            };
            PartEditorDialogClosed += finish;
            CreateDialog(OnInsertDesign);
            Dialog.ShowDialog();
            PartEditorDialogClosed -= finish;
            OnTerminate();
        }

        public void Dispose()
        {
            ReleaseUndo();
            if (Dialog != null)
                Dialog.Dispose();
            Dialog = null;
        }
    }
}
