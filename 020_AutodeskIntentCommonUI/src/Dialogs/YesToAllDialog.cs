/*
 * A modal four-button prompt (Yes, Yes to All, No, No to All) that returns a YesToAllDialogResult.
 * Each button handler sets the private DialogResult property, and that setter stores the value and
 * closes the form. The static Show method builds, shows and disposes the dialog. When no button
 * stored a result, it maps the form's own result instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Autodesk.Intent.Common.UI.Dialogs
{
	public sealed class YesToAllDialog : CommonForm
	{
		private System.Windows.Forms.Button yesButton;
		private System.Windows.Forms.Button yesToAllButton;
		private System.Windows.Forms.Button noButton;
		private System.Windows.Forms.Button noToAllButton;
		#region Designer

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Label messageLabel;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(YesToAllDialog));
			this.yesButton = new System.Windows.Forms.Button();
			this.yesToAllButton = new System.Windows.Forms.Button();
			this.noButton = new System.Windows.Forms.Button();
			this.noToAllButton = new System.Windows.Forms.Button();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.messageLabel = new System.Windows.Forms.Label();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// yesButton
			// 
			resources.ApplyResources(this.yesButton, "yesButton");
			this.yesButton.Name = "yesButton";
			this.yesButton.UseVisualStyleBackColor = true;
			this.yesButton.Click += new System.EventHandler(this.yesButton_Click);
			// 
			// yesToAllButton
			// 
			resources.ApplyResources(this.yesToAllButton, "yesToAllButton");
			this.yesToAllButton.Name = "yesToAllButton";
			this.yesToAllButton.UseVisualStyleBackColor = true;
			this.yesToAllButton.Click += new System.EventHandler(this.yesToAllButton_Click);
			// 
			// noButton
			// 
			resources.ApplyResources(this.noButton, "noButton");
			this.noButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.noButton.Name = "noButton";
			this.noButton.UseVisualStyleBackColor = true;
			this.noButton.Click += new System.EventHandler(this.noButton_Click);
			// 
			// noToAllButton
			// 
			resources.ApplyResources(this.noToAllButton, "noToAllButton");
			this.noToAllButton.Name = "noToAllButton";
			this.noToAllButton.UseVisualStyleBackColor = true;
			this.noToAllButton.Click += new System.EventHandler(this.noToAllButton_Click);
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.noToAllButton, 3, 2);
			this.tableLayoutPanel2.Controls.Add(this.noButton, 2, 2);
			this.tableLayoutPanel2.Controls.Add(this.yesToAllButton, 1, 2);
			this.tableLayoutPanel2.Controls.Add(this.yesButton, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.messageLabel, 0, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// messageLabel
			// 
			resources.ApplyResources(this.messageLabel, "messageLabel");
			this.tableLayoutPanel2.SetColumnSpan(this.messageLabel, 4);
			this.messageLabel.Name = "messageLabel";
			// 
			// YesToAllDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "YesToAllDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		#endregion

		/// <summary>
		/// Example: Show("Overwrite?\\nFile exists", "Save") shows two lines. Clicking Yes to All
		/// returns YesToAll, while closing the window without a button leaves the result at None
		/// unless the form's result was Yes or No.
		/// </summary>
		public static YesToAllDialogResult Show(string text, string caption)
		{
			using (var dialog = new YesToAllDialog())
			{
				// Form.ActiveForm may be null, and then the dialog has no owner.
				dialog.Owner = Form.ActiveForm;
				dialog.Message = text;
				dialog.Caption = caption;

				DialogResult result = dialog.ShowDialog();

				// A stored None means no button set a result, so the standard Yes/No outcome of
				// ShowDialog is mapped across; any other outcome keeps None.
				if (dialog.DialogResult == YesToAllDialogResult.None)
				{
					if (result == System.Windows.Forms.DialogResult.Yes) dialog.DialogResult = YesToAllDialogResult.Yes;
					else if (result == System.Windows.Forms.DialogResult.No) dialog.DialogResult = YesToAllDialogResult.No;
				}

				return dialog.DialogResult;
			}
		}

		private YesToAllDialog()
		{
			InitializeComponent();
		}

		#region Properties

		/// <summary>
		/// Turns the two-character sequence backslash-n into a real line break; the value must not
		/// be null because Replace is called on it.
		/// </summary>
		private string Message { get { return this.messageLabel.Text; } set { this.messageLabel.Text = value.Replace("\\n", Environment.NewLine); } }
		private string Caption { get { return this.Text; } set { this.Text = value; } }
		/// <summary>
		/// Hides Form.DialogResult inside this class, and setting it also closes the form, so every
		/// button ends the dialog at once.
		/// </summary>
		private YesToAllDialogResult DialogResult { get { return this.m_dialogResult; } set { this.m_dialogResult = value; Close(); } }


		#endregion

		#region Event Handlers

		private void yesButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = YesToAllDialogResult.Yes;
		}

		private void yesToAllButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = YesToAllDialogResult.YesToAll;
		}

		private void noButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = YesToAllDialogResult.No;
		}

		private void noToAllButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = YesToAllDialogResult.NoToAll;
		}

		#endregion

		private YesToAllDialogResult m_dialogResult;
	}
}
