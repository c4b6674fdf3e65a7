using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI.Dialogs
{
	/// <summary>
	/// The product's name and version; Configuration shows the engine's configuration report
	/// (starting the engine first through ensureInit when no session is established yet), and,
	/// when ConfigurationShowSystemMessages is set, System Messages opens the host messages.
	/// </summary>
	public class AboutDialog : CommonForm
	{
		private bool _established;
		private readonly MethodInvoker _ensureInit;

		private Label productLabel;
		private Label versionLabel;
		private TextBox configurationTextBox;
		private FlowLayoutPanel buttonPanel;
		private Button okButton;
		private Button configurationButton;
		private Button systemMessagesButton;

		public AboutDialog(bool established, MethodInvoker ensureInit)
		{
			_established = established;
			_ensureInit = ensureInit;
			InitializeComponent();
			productLabel.Text = CommonSettings.ProductName(true, false, false);
			versionLabel.Text = string.Format(CultureInfo.CurrentCulture, "Version {0}", typeof(IntentAPI).Assembly.GetName().Version);
			configurationButton.Enabled = established || ensureInit != null;
			systemMessagesButton.Visible = false;
		}

		/// <summary>
		/// Whether the dialog offers the System Messages button.
		/// </summary>
		public bool ConfigurationShowSystemMessages
		{
			get { return systemMessagesButton.Visible; }
			set { systemMessagesButton.Visible = value; }
		}

		private void configurationButton_Click(object sender, EventArgs e)
		{
			if (!_established && _ensureInit != null)
			{
				_ensureInit();
				_established = true;
			}
			configurationTextBox.Text = IntentAPI.Instance.Utilities.ConfigurationReport;
		}

		private void systemMessagesButton_Click(object sender, EventArgs e)
		{
			SystemMessagesForm.ShowForm(true);
		}

		private void InitializeComponent()
		{
			productLabel = new Label();
			versionLabel = new Label();
			configurationTextBox = new TextBox();
			buttonPanel = new FlowLayoutPanel();
			okButton = new Button();
			configurationButton = new Button();
			systemMessagesButton = new Button();
			SuspendLayout();

			productLabel.Name = "productLabel";
			productLabel.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
			productLabel.Location = new System.Drawing.Point(12, 12);
			productLabel.Size = new Size(416, 24);
			versionLabel.Name = "versionLabel";
			versionLabel.Location = new System.Drawing.Point(12, 40);
			versionLabel.Size = new Size(416, 20);
			configurationTextBox.Name = "configurationTextBox";
			configurationTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			configurationTextBox.Location = new System.Drawing.Point(12, 66);
			configurationTextBox.Size = new Size(416, 150);
			configurationTextBox.Multiline = true;
			configurationTextBox.ReadOnly = true;
			configurationTextBox.ScrollBars = ScrollBars.Both;
			configurationTextBox.WordWrap = false;

			okButton.Name = "okButton";
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			configurationButton.Name = "configurationButton";
			configurationButton.Text = "Configuration";
			configurationButton.AutoSize = true;
			configurationButton.Click += new EventHandler(configurationButton_Click);
			systemMessagesButton.Name = "systemMessagesButton";
			systemMessagesButton.Text = "System Messages";
			systemMessagesButton.AutoSize = true;
			systemMessagesButton.Click += new EventHandler(systemMessagesButton_Click);
			buttonPanel.Name = "buttonPanel";
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.AutoSize = true;
			buttonPanel.Padding = new Padding(6);
			buttonPanel.Controls.Add(okButton);
			buttonPanel.Controls.Add(systemMessagesButton);
			buttonPanel.Controls.Add(configurationButton);

			AcceptButton = CancelButton = okButton;
			ClientSize = new Size(440, 266);
			Controls.Add(productLabel);
			Controls.Add(versionLabel);
			Controls.Add(configurationTextBox);
			Controls.Add(buttonPanel);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AboutDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
