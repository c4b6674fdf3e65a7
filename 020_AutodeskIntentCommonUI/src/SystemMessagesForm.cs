using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// The engine's host messages (what CADHost.EPrintf printed), kept up to date while the
	/// window is open; Clear empties the host's message list.
	/// </summary>
	public class SystemMessagesForm : CommonForm
	{
		private static SystemMessagesForm s_form;

		private TextBox messagesTextBox;
		private FlowLayoutPanel buttonPanel;
		private Button clearButton;
		private Button closeButton;

		/// <summary>
		/// Shows the messages window: modally when modal (for instance while another modal
		/// dialog is up), otherwise as the one modeless window, brought to the front when it is
		/// already open.
		/// </summary>
		public static void ShowForm(bool modal)
		{
			if (modal)
			{
				using (SystemMessagesForm form = new SystemMessagesForm())
					form.ShowDialog();
				return;
			}
			if (s_form == null || s_form.IsDisposed)
				s_form = new SystemMessagesForm();
			s_form.Show();
			s_form.Activate();
		}

		public SystemMessagesForm()
		{
			InitializeComponent();
			messagesTextBox.Lines = DFKWrapper.Host.GetHostMessages();
			DFKWrapper.Host.NewHostMessage += Host_NewHostMessage;
			DFKWrapper.Host.HostMessagesCleared += Host_HostMessagesCleared;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			DFKWrapper.Host.NewHostMessage -= Host_NewHostMessage;
			DFKWrapper.Host.HostMessagesCleared -= Host_HostMessagesCleared;
			base.OnFormClosed(e);
		}

		private void Host_NewHostMessage(object sender, NewHostMessageEventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new EventHandler<NewHostMessageEventArgs>(Host_NewHostMessage), sender, e);
				return;
			}
			if (messagesTextBox.TextLength > 0)
				messagesTextBox.AppendText(Environment.NewLine);
			messagesTextBox.AppendText(e.NewMessage);
		}

		private void Host_HostMessagesCleared(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new EventHandler(Host_HostMessagesCleared), sender, e);
				return;
			}
			messagesTextBox.Clear();
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			DFKWrapper.Host.ClearHostMessages();
		}

		private void InitializeComponent()
		{
			messagesTextBox = new TextBox();
			buttonPanel = new FlowLayoutPanel();
			clearButton = new Button();
			closeButton = new Button();
			SuspendLayout();

			messagesTextBox.Name = "messagesTextBox";
			messagesTextBox.Dock = DockStyle.Fill;
			messagesTextBox.Multiline = true;
			messagesTextBox.ReadOnly = true;
			messagesTextBox.ScrollBars = ScrollBars.Both;
			messagesTextBox.WordWrap = false;

			closeButton.Name = "closeButton";
			closeButton.Text = "Close";
			closeButton.DialogResult = DialogResult.Cancel;
			closeButton.Click += (s, e) => Close();
			clearButton.Name = "clearButton";
			clearButton.Text = "Clear";
			clearButton.Click += new EventHandler(clearButton_Click);

			buttonPanel.Name = "buttonPanel";
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.AutoSize = true;
			buttonPanel.Padding = new Padding(6);
			buttonPanel.Controls.Add(closeButton);
			buttonPanel.Controls.Add(clearButton);

			CancelButton = closeButton;
			ClientSize = new Size(560, 320);
			Controls.Add(messagesTextBox);
			Controls.Add(buttonPanel);
			Name = "SystemMessagesForm";
			ShowIcon = false;
			Text = "System Messages";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
