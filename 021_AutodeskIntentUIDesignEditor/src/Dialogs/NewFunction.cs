using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Intent.UI.DesignEditor.Dialogs
{
    /// <summary>
    /// Asks for the name of a new function; OK is enabled for a valid name no function has yet.
    /// </summary>
    internal class NewFunction : Form
    {
        private readonly Functions functions;
        private readonly TextBox nameTextBox = new TextBox();
        private readonly Button okButton = new Button();

        public NewFunction(Functions functions)
        {
            this.functions = functions;
            Button cancelButton = new Button();
            Label label = new Label();
            label.Text = "Function name:";
            label.Location = new System.Drawing.Point(9, 12);
            label.AutoSize = true;
            nameTextBox.Location = new System.Drawing.Point(12, 32);
            nameTextBox.Width = 280;
            nameTextBox.Text = IntentAPI.Instance.Utilities.UniqueName("NewFunction");
            nameTextBox.TextChanged += (s, e) => okButton.Enabled = IsNewName(NewFunctionName);
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(136, 64);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(217, 64);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(304, 99);
            Controls.AddRange(new Control[] { label, nameTextBox, okButton, cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "New Function";
            okButton.Enabled = IsNewName(NewFunctionName);
        }

        public string NewFunctionName
        {
            get { return nameTextBox.Text.Trim(); }
        }

        private bool IsNewName(string name)
        {
            return IntentAPI.Instance.Utilities.IsValidName(name) && functions.Find(name) == null;
        }
    }
}
