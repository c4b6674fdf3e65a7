using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;

namespace Autodesk.Intent.Common.UI.SyntaxEditor.Forms
{
    public class FindForm : CommonFindDialog
    {
        #region components

        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FindForm"/> class.
        /// </summary>
        public FindForm()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the hidden replace and scope options are applied
            // to the built form.
            this.SetFormOptions();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FindForm"/> class.
        /// </summary>
        /// <param name="syntaxEditor">The <see cref="ActiproSoftware.SyntaxEditor.SyntaxEditor"/> that owns the dialog.</param>
        /// <param name="options">The <see cref="FindReplaceOptions"/> to initialize the dialog with.</param>
        public FindForm(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, FindReplaceOptions options)
            : base(syntaxEditor, options)
        {
            this.InitializeComponent();
            // Runs after both the base constructor and InitializeComponent so the base options
            // cannot re-show the replace controls.
            this.SetFormOptions();
        }
        #endregion

        private void SetFormOptions()
        {
            // Hides the replace buttons, the find-in scope and the replace-with field, leaving a
            // find-only dialog.
            this.ShowReplaceButtons = this.ShowFindIn = this.ShowReplaceWith = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from a finalizer.
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            // Always called so the base dialog releases its own resources.
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindForm));
            this.SuspendLayout();
            // 
            // FindForm
            // 
            this.AcceptButton = this.findButton;
            resources.ApplyResources(this, "$this");
            this.Name = "FindForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
