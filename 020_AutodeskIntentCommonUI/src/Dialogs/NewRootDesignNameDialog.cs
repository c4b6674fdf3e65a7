/*
 * Collects a name for a new root design and a parent design picked from a supplied list. On load
 * the list is filled from the constructor's collection and the name box gets a unique default
 * name. Each name edit or selection change re-runs EnableDisableControls, which enables OK only
 * when every check passes. Callers read RootDesignName and ParentDesignName after the dialog
 * closes.
 */
using System.Collections.Generic;

namespace Autodesk.Intent.Common.UI.Dialogs {
	using System;
	using System.Collections;
	using System.Windows.Forms;

	public class NewRootDesignNameDialog : CommonForm {
		
		ICollection<string> _ParentDesigns;
		
		/// <summary>
		/// The collection is only enumerated later, in the Load handler, so a null collection fails
		/// when the form loads, not here.
		/// </summary>
		public NewRootDesignNameDialog(ICollection<string> parentDesigns)
		{
			///
			/// Required for Windows Form Designer support
			///
			_ParentDesigns = parentDesigns;
			InitializeComponent();
			
		}
		
		private void NewRootDesignNameDlg_Load(object sender, EventArgs e)
		{
			foreach(string n in _ParentDesigns)
			{
				lboxParentDesigns.Items.Add(n);
			}
			// Get a unique name for the new root design
			string uniqueName = IntentAPI.Instance.Utilities.UniqueName( Properties.Resources.DefaultDesignName );
			this.editRootDesignName.Text = uniqueName;
			
			// Enable or disable controls based on current data state
			this.EnableDisableControls();
		}
		
		private void okButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void editNewAssemblyName_TextChanged(object sender, EventArgs e)
		{
			this.EnableDisableControls();
		}
		
		private void EnableDisableControls()
		{
			// Check for an okay to name the root design that name
			string rootDesignName = this.RootDesignName;
			// A name that CoerceName would alter is rejected outright rather than silently
			// replaced by the coerced form.
			string goodName = IntentAPI.Instance.Utilities.CoerceName(rootDesignName);
			if ( rootDesignName != goodName )
			{
				// can't us accept the coerced name, bad name
				this.okButton.Enabled = false;
				return;
			}
			Library projectLibrary = IntentAPI.Instance.Options.ProjectLibrary;
			if ( projectLibrary == null )
			{
				this.okButton.Enabled = false;
				return;
			}
			Design entry = projectLibrary.GetDesign( rootDesignName );
			if ( entry != null )
			{
				// there is already entry with that name
				this.okButton.Enabled = false;
				return;
			}
			// SelectedIndex is -1 when nothing is selected, so an empty parent list keeps OK
			// disabled.
			if (this.lboxParentDesigns.SelectedIndex < 0) 
			{
				this.okButton.Enabled = false;
				return;
			}
			this.okButton.Enabled = true;
		}

		private void lboxParentDesigns_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableDisableControls();
		}

		public string RootDesignName
		{
			get
			{
				string rootDesignName = this.editRootDesignName.Text;
				// Validation and callers both see the trimmed text, e.g. " Part1 " becomes
				// "Part1".
				return rootDesignName.Trim();
			}
		}
		
		public string ParentDesignName
		{
			get
			{
				// Returns the selected item's text, in the list box's sorted order, not the order
				// of the collection passed in.
				return this.lboxParentDesigns.Text;
			}
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private DevExpress.XtraEditors.TextEdit editRootDesignName;
		private System.Windows.Forms.Label labelRootDesignName;
		private System.Windows.Forms.Label lblOParentDesign;
		private System.Windows.Forms.ListBox lboxParentDesigns;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewRootDesignNameDialog));
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.editRootDesignName = new DevExpress.XtraEditors.TextEdit();
			this.labelRootDesignName = new System.Windows.Forms.Label();
			this.lblOParentDesign = new System.Windows.Forms.Label();
			this.lboxParentDesigns = new System.Windows.Forms.ListBox();
			((System.ComponentModel.ISupportInitialize)(this.editRootDesignName.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// editRootDesignName
			// 
			resources.ApplyResources(this.editRootDesignName, "editRootDesignName");
			this.editRootDesignName.Name = "editRootDesignName";
			this.editRootDesignName.Properties.Appearance.Options.UseTextOptions = true;
			this.editRootDesignName.Properties.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
			this.editRootDesignName.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			this.editRootDesignName.Properties.AppearanceDisabled.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
			this.editRootDesignName.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
			this.editRootDesignName.TextChanged += new System.EventHandler(this.editNewAssemblyName_TextChanged);
			// 
			// labelRootDesignName
			// 
			resources.ApplyResources(this.labelRootDesignName, "labelRootDesignName");
			this.labelRootDesignName.Name = "labelRootDesignName";
			// 
			// lblOParentDesign
			// 
			resources.ApplyResources(this.lblOParentDesign, "lblOParentDesign");
			this.lblOParentDesign.Name = "lblOParentDesign";
			// 
			// lboxParentDesigns
			// 
			this.lboxParentDesigns.FormattingEnabled = true;
			resources.ApplyResources(this.lboxParentDesigns, "lboxParentDesigns");
			this.lboxParentDesigns.Name = "lboxParentDesigns";
			this.lboxParentDesigns.Sorted = true;
			this.lboxParentDesigns.SelectedIndexChanged += new System.EventHandler(this.lboxParentDesigns_SelectedIndexChanged);
			// 
			// NewRootDesignNameDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.cancelButton;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lboxParentDesigns);
			this.Controls.Add(this.lblOParentDesign);
			this.Controls.Add(this.editRootDesignName);
			this.Controls.Add(this.labelRootDesignName);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewRootDesignNameDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.NewRootDesignNameDlg_Load);
			((System.ComponentModel.ISupportInitialize)(this.editRootDesignName.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
