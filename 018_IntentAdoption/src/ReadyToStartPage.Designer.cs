namespace Intent.Adoption
{
    partial class ReadyToStartPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadyToStartPage));
            this.label1 = new System.Windows.Forms.Label();
            this.summaryTextBox = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pageErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // summaryTextBox
            // 
            resources.ApplyResources(this.summaryTextBox, "summaryTextBox");
            this.summaryTextBox.CausesValidation = false;
            this.summaryTextBox.Name = "summaryTextBox";
            this.summaryTextBox.ReadOnly = true;
            // 
            // ReadyToStartPage
            // 
            this.Controls.Add(this.summaryTextBox);
            this.Controls.Add(this.label1);
            resources.ApplyResources(this, "$this");
            this.Name = "ReadyToStartPage";
            ((System.ComponentModel.ISupportInitialize)(this.pageErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox summaryTextBox;
    }
}
