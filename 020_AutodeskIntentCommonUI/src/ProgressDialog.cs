using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Intent.Common.UI
{
	/// <summary>
	/// A small modeless window with a caption, a progress bar and a line of text, owned by a
	/// host window given by its handle.
	/// </summary>
	public class ProgressDialog : Form
	{
		private readonly IntPtr _ownerHandle;
		private Label captionLabel;
		private ProgressBar progressBar;
		private Label progressLabel;

		public ProgressDialog(IntPtr ownerHandle)
		{
			_ownerHandle = ownerHandle;
			InitializeComponent();
		}

		public string Caption
		{
			get { return captionLabel.Text; }
			set { captionLabel.Text = value; }
		}

		public string ProgressText
		{
			get { return progressLabel.Text; }
			set { progressLabel.Text = value; }
		}

		public int CurrentValue
		{
			get { return progressBar.Value; }
			set { progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value)); }
		}

		public int MaxValue
		{
			get { return progressBar.Maximum; }
			set { progressBar.Maximum = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			if (_ownerHandle != IntPtr.Zero)
				Autodesk.Intent.Utils.WinAPI.SetWindowOwner(Handle, _ownerHandle);
			base.OnLoad(e);
		}

		private void InitializeComponent()
		{
			captionLabel = new Label();
			progressBar = new ProgressBar();
			progressLabel = new Label();
			SuspendLayout();

			captionLabel.Name = "captionLabel";
			captionLabel.Location = new System.Drawing.Point(12, 12);
			captionLabel.Size = new Size(336, 20);
			progressBar.Name = "progressBar";
			progressBar.Location = new System.Drawing.Point(12, 36);
			progressBar.Size = new Size(336, 20);
			progressLabel.Name = "progressLabel";
			progressLabel.Location = new System.Drawing.Point(12, 62);
			progressLabel.Size = new Size(336, 20);

			ClientSize = new Size(360, 92);
			ControlBox = false;
			Controls.Add(captionLabel);
			Controls.Add(progressBar);
			Controls.Add(progressLabel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "ProgressDialog";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ResumeLayout(false);
		}
	}
}
