using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI.Controls;

namespace Autodesk.Intent.Common.UI.Dialogs
{
	/// <summary>
	/// Lists the designs (TreeDesigns, populated on load) and raises InsertDesign with the chosen
	/// one when Insert is pressed or a design is double-clicked. The dialog stays open; the host
	/// closes it when the child is done.
	/// </summary>
	public class AddChildDialog : CommonForm
	{
		/// <summary>
		/// The design picked to be added as a child.
		/// </summary>
		public class InsertDesignEventArgs : EventArgs
		{
			public InsertDesignEventArgs(Design designToInsert)
			{
				DesignToInsert = designToInsert;
			}

			public Design DesignToInsert { get; private set; }
		}

		private TreeDesigns treeDesigns;
		private FlowLayoutPanel buttonPanel;
		private Button insertButton;
		private Button closeButton;

		public AddChildDialog()
		{
			InitializeComponent();
			treeDesigns.DesignSelected += (s, e) => insertButton.Enabled = e.SelectedDesign != null;
			treeDesigns.NodeDoubleClick += (s, e) => OnInsertDesign();
		}

		public event EventHandler<InsertDesignEventArgs> InsertDesign;

		public Design SelectedDesign { get { return treeDesigns.SelectedDesign; } }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			treeDesigns.Populate();
		}

		private void OnInsertDesign()
		{
			Design design = treeDesigns.SelectedDesign;
			if (design != null)
				Autodesk.Intent.Utils.EventUtil.RaiseEvent(InsertDesign, this, new InsertDesignEventArgs(design));
		}

		private void InitializeComponent()
		{
			treeDesigns = new TreeDesigns();
			buttonPanel = new FlowLayoutPanel();
			insertButton = new Button();
			closeButton = new Button();
			SuspendLayout();

			treeDesigns.Name = "treeDesigns";
			treeDesigns.Dock = DockStyle.Fill;
			insertButton.Name = "insertButton";
			insertButton.Text = "Insert";
			insertButton.Enabled = false;
			insertButton.Click += (s, e) => OnInsertDesign();
			closeButton.Name = "closeButton";
			closeButton.Text = "Close";
			closeButton.DialogResult = DialogResult.Cancel;
			closeButton.Click += (s, e) => Close();
			buttonPanel.Name = "buttonPanel";
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.AutoSize = true;
			buttonPanel.Padding = new Padding(6);
			buttonPanel.Controls.Add(closeButton);
			buttonPanel.Controls.Add(insertButton);

			AcceptButton = insertButton;
			CancelButton = closeButton;
			ClientSize = new Size(320, 400);
			Controls.Add(treeDesigns);
			Controls.Add(buttonPanel);
			MinimizeBox = false;
			Name = "AddChildDialog";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "Add Child";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
