namespace Autodesk.Intent.Common.UI.SyntaxEditor.Forms
{
    partial class CommonFindDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel buttonsLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel controlsLayoutPanel;
        private System.Windows.Forms.Label findWhatLabel;
        private System.Windows.Forms.Label replaceWithLabel;
        private System.Windows.Forms.Label findInLabel;
        internal Autodesk.Intent.Common.UI.SyntaxEditor.Controls.FindReplaceOptions findReplaceOptions1;
        internal System.Windows.Forms.ComboBox findInComboBox;
        internal System.Windows.Forms.Button findButton;
        internal System.Windows.Forms.Button replaceButton;
        internal System.Windows.Forms.Button replaceAllButton;
        internal System.Windows.Forms.Button closeButton;
        internal DevExpress.XtraEditors.MRUEdit findTextBox;
        internal DevExpress.XtraEditors.MRUEdit replaceTextBox;


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonFindDialog));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.replaceAllButton = new System.Windows.Forms.Button();
            this.replaceButton = new System.Windows.Forms.Button();
            this.findButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.controlsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.findInComboBox = new System.Windows.Forms.ComboBox();
            this.findInLabel = new System.Windows.Forms.Label();
            this.replaceWithLabel = new System.Windows.Forms.Label();
            this.findWhatLabel = new System.Windows.Forms.Label();
            this.findReplaceOptions1 = new Autodesk.Intent.Common.UI.SyntaxEditor.Controls.FindReplaceOptions();
            this.findTextBox = new DevExpress.XtraEditors.MRUEdit();
            this.replaceTextBox = new DevExpress.XtraEditors.MRUEdit();
            this.tableLayoutPanel1.SuspendLayout();
            this.buttonsLayoutPanel.SuspendLayout();
            this.controlsLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.findTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.replaceTextBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonsLayoutPanel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.controlsLayoutPanel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonsLayoutPanel
            // 
            resources.ApplyResources(this.buttonsLayoutPanel, "buttonsLayoutPanel");
            this.buttonsLayoutPanel.Controls.Add(this.replaceAllButton, 0, 2);
            this.buttonsLayoutPanel.Controls.Add(this.replaceButton, 0, 1);
            this.buttonsLayoutPanel.Controls.Add(this.findButton, 0, 0);
            this.buttonsLayoutPanel.Controls.Add(this.closeButton, 0, 3);
            this.buttonsLayoutPanel.Name = "buttonsLayoutPanel";
            // 
            // replaceAllButton
            // 
            resources.ApplyResources(this.replaceAllButton, "replaceAllButton");
            this.replaceAllButton.Name = "replaceAllButton";
            this.replaceAllButton.Click += new System.EventHandler(this.replaceAllButton_Click);
            // 
            // replaceButton
            // 
            resources.ApplyResources(this.replaceButton, "replaceButton");
            this.replaceButton.Name = "replaceButton";
            this.replaceButton.Click += new System.EventHandler(this.replaceButton_Click);
            // 
            // findButton
            // 
            resources.ApplyResources(this.findButton, "findButton");
            this.findButton.Name = "findButton";
            this.findButton.Click += new System.EventHandler(this.findButton_Click);
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Name = "closeButton";
            // 
            // controlsLayoutPanel
            // 
            resources.ApplyResources(this.controlsLayoutPanel, "controlsLayoutPanel");
            this.controlsLayoutPanel.Controls.Add(this.findInComboBox, 0, 5);
            this.controlsLayoutPanel.Controls.Add(this.findInLabel, 0, 4);
            this.controlsLayoutPanel.Controls.Add(this.replaceWithLabel, 0, 2);
            this.controlsLayoutPanel.Controls.Add(this.findWhatLabel, 0, 0);
            this.controlsLayoutPanel.Controls.Add(this.findReplaceOptions1, 0, 6);
            this.controlsLayoutPanel.Controls.Add(this.findTextBox, 0, 1);
            this.controlsLayoutPanel.Controls.Add(this.replaceTextBox, 0, 3);
            this.controlsLayoutPanel.Name = "controlsLayoutPanel";
            // 
            // findInComboBox
            // 
            this.findInComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.findInComboBox, "findInComboBox");
            this.findInComboBox.Name = "findInComboBox";
            // 
            // findInLabel
            // 
            resources.ApplyResources(this.findInLabel, "findInLabel");
            this.findInLabel.Name = "findInLabel";
            // 
            // replaceWithLabel
            // 
            resources.ApplyResources(this.replaceWithLabel, "replaceWithLabel");
            this.replaceWithLabel.Name = "replaceWithLabel";
            // 
            // findWhatLabel
            // 
            resources.ApplyResources(this.findWhatLabel, "findWhatLabel");
            this.findWhatLabel.Name = "findWhatLabel";
            // 
            // findReplaceOptions1
            // 
            resources.ApplyResources(this.findReplaceOptions1, "findReplaceOptions1");
            this.findReplaceOptions1.Name = "findReplaceOptions1";
            // 
            // findTextBox
            // 
            resources.ApplyResources(this.findTextBox, "findTextBox");
            this.findTextBox.Name = "findTextBox";
            this.findTextBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.findTextBox.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.findTextBox.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.findTextBox.EditValueChanged += new System.EventHandler(this.findTextBox_TextChanged);
            // 
            // replaceTextBox
            // 
            resources.ApplyResources(this.replaceTextBox, "replaceTextBox");
            this.replaceTextBox.Name = "replaceTextBox";
            this.replaceTextBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.replaceTextBox.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.replaceTextBox.Properties.LookAndFeel.UseWindowsXPTheme = true;
            // 
            // CommonFindDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommonFindDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.buttonsLayoutPanel.ResumeLayout(false);
            this.buttonsLayoutPanel.PerformLayout();
            this.controlsLayoutPanel.ResumeLayout(false);
            this.controlsLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.findTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.replaceTextBox.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
