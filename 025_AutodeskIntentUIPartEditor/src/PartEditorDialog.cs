using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Intent.UI.PartEditor.Properties;

namespace Autodesk.Intent.UI.PartEditor
{
    /// <summary>
    /// The part editor window: the standard part editor for one part, with OK (apply and close),
    /// Cancel and Apply. PartEditorDialogClosed tells how it was closed.
    /// </summary>
    public class PartEditorDialog : Form
    {
        /// <summary>
        /// How the part editor was closed, and the part it edited.
        /// </summary>
        public class PartEditorDialogClosedEventArgs : EventArgs
        {
            public PartEditorDialogClosedEventArgs(bool isOkButtonClicked, Part contextPart)
            {
                IsOkButtonClicked = isOkButtonClicked;
                ContextPart = contextPart;
            }

            public bool IsOkButtonClicked { get; private set; }

            public Part ContextPart { get; private set; }
        }

        private readonly PartEditorControl editor = new PartEditorControl();
        private readonly Button okButton = new Button();
        private readonly Button applyButton = new Button();
        private bool isOkButtonClicked;

        public PartEditorDialog(Part contextPart)
        {
            Button cancelButton = new Button();
            FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
            okButton.Text = "OK";
            okButton.Click += (s, e) => { if (Apply()) { isOkButtonClicked = true; Close(); } };
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            applyButton.Text = "Apply";
            applyButton.Enabled = false;
            applyButton.Click += (s, e) => Apply();
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.AutoSize = true;
            buttonPanel.Padding = new Padding(6);
            buttonPanel.Controls.AddRange(new Control[] { applyButton, cancelButton, okButton });
            editor.Dock = DockStyle.Fill;
            editor.UpdateOkButton += (s, e) => okButton.Enabled = e.Enabled;
            editor.UpdateApplyButton += (s, e) => applyButton.Enabled = e.Enabled;
            editor.ContextPart = contextPart;

            CancelButton = cancelButton;
            ClientSize = editor.ControlConfiguration.PreferredSize + new Size(0, 40);
            MinimumSize = editor.ControlConfiguration.MinimumSize;
            Controls.Add(editor);
            Controls.Add(buttonPanel);
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = string.Format(CultureInfo.CurrentCulture, Resources.PartEditor_Title, contextPart.RefChain.Last);
        }

        public Part ContextPart
        {
            get { return editor.ContextPart; }
        }

        public PartEditorControl PartEditorControl
        {
            get { return editor; }
        }

        public event EventHandler<PartEditorDialogClosedEventArgs> PartEditorDialogClosed;

        /// <summary>
        /// Applies the edits; an error is shown and leaves the dialog open.
        /// </summary>
        private bool Apply()
        {
            try
            {
                editor.ApplyChanges(editor.ContextPart);
                return true;
            }
            catch (IntentException ex)
            {
                MessageBox.Show(this, Resources.Error_ApplyChanges + Environment.NewLine + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            EventHandler<PartEditorDialogClosedEventArgs> handler = PartEditorDialogClosed;
            if (handler != null)
                handler(this, new PartEditorDialogClosedEventArgs(isOkButtonClicked, ContextPart));
        }
    }
}
