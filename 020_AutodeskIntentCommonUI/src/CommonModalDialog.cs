using System;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// Base of the modal dialogs: an OK, Cancel and (optional) Help button row at the bottom.
	/// OK first asks OnValidateData, then runs OnApplyChanges and closes with DialogResult.OK.
	/// </summary>
	public class CommonModalDialog : CommonForm
	{
		private FlowLayoutPanel buttonPanel;
		private Button okButton;
		private Button cancelButton;
		private Button helpButton;

		public CommonModalDialog()
		{
			buttonPanel = new FlowLayoutPanel();
			okButton = new Button();
			cancelButton = new Button();
			helpButton = new Button();
			buttonPanel.SuspendLayout();
			SuspendLayout();

			okButton.Name = "okButton";
			okButton.Text = "OK";
			okButton.Click += new EventHandler(okButton_Click);
			cancelButton.Name = "cancelButton";
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			helpButton.Name = "helpButton";
			helpButton.Text = "Help";
			helpButton.Visible = false;
			helpButton.Click += new EventHandler(helpButton_Click);

			buttonPanel.Name = "buttonPanel";
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.AutoSize = true;
			buttonPanel.Padding = new Padding(6);
			buttonPanel.Controls.Add(helpButton);
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Controls.Add(okButton);

			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(buttonPanel);
			buttonPanel.ResumeLayout(false);
			buttonPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		public bool OkButtonEnabled
		{
			get { return okButton.Enabled; }
			set { okButton.Enabled = value; }
		}

		public bool ShowHelpButton
		{
			get { return helpButton.Visible; }
			set { helpButton.Visible = value; }
		}

		/// <summary>
		/// Called when OK is pressed; false keeps the dialog open.
		/// </summary>
		protected virtual bool OnValidateData()
		{
			return true;
		}

		/// <summary>
		/// Called after OnValidateData accepted the data, before the dialog closes.
		/// </summary>
		protected virtual void OnApplyChanges()
		{
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			if (!OnValidateData())
				return;
			OnApplyChanges();
			DialogResult = DialogResult.OK;
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			IntentHelp.ShowHelpTopic(Name);
		}
	}
}
