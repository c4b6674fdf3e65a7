/*
 * Lets the user pick a design from a tree shown in a drop-down popup and makes it the model's
 * root. The constructor builds the controls, subscribes to the tree's DesignSelected event and
 * sets the OK button state; OnLoad then fills the tree and preselects the active root's design.
 * Each selection or focus change keeps OK enabled only while a design is selected, and a selection
 * also copies its display text into the popup editor. On apply, the dynamic rules can first be
 * deleted, then the chosen design is added under the project part's dynamic rules as "Root" and
 * the model is re-rendered.
 */
using System;
using System.Collections.Generic;
using Autodesk.Intent.Common.UI.Controls;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Intent.Common.UI;

namespace Autodesk.Intent.Common.UI.Dialogs
{
    /// <summary>
    /// Carries a file name in event arguments; the name can be replaced after construction through
    /// the FileName setter.
    /// </summary>
    public class ShowFileDialogEventArgs : EventArgs
    {
        private string fileName;

        public ShowFileDialogEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
    }

    public class ChangeRootDesignDialog : CommonModalDialog
    {
        #region Winforms Designer generated code

        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeRootDesignDialog));
            this.checkDeleteDynamicRules = new System.Windows.Forms.CheckBox();
            this.labelInventorProject = new System.Windows.Forms.Label();
            this.containerTree = new DevExpress.XtraEditors.PopupContainerControl();
            this.treeDesigns = new Autodesk.Intent.Common.UI.Controls.TreeDesigns();
            this.edtDesign = new DevExpress.XtraEditors.PopupContainerEdit();
            ((System.ComponentModel.ISupportInitialize)(this.containerTree)).BeginInit();
            this.containerTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDesigns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtDesign.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkDeleteDynamicRules
            // 
            resources.ApplyResources(this.checkDeleteDynamicRules, "checkDeleteDynamicRules");
            this.checkDeleteDynamicRules.Name = "checkDeleteDynamicRules";
            // 
            // labelInventorProject
            // 
            resources.ApplyResources(this.labelInventorProject, "labelInventorProject");
            this.labelInventorProject.Name = "labelInventorProject";
            // 
            // containerTree
            // 
            resources.ApplyResources(this.containerTree, "containerTree");
            this.containerTree.Controls.Add(this.treeDesigns);
            this.containerTree.Name = "containerTree";
            // 
            // treeDesigns
            // 
            resources.ApplyResources(this.treeDesigns, "treeDesigns");
            this.treeDesigns.DataSource = null;
            this.treeDesigns.Name = "treeDesigns";
            this.treeDesigns.SelectedDesign = null;
            this.treeDesigns.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeDesigns_FocusedNodeChanged);
            this.treeDesigns.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeDesigns_AfterFocusNode);
            // 
            // edtDesign
            // 
            resources.ApplyResources(this.edtDesign, "edtDesign");
            this.edtDesign.Name = "edtDesign";
            this.edtDesign.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
            this.edtDesign.Properties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.Default;
            this.edtDesign.Properties.PopupControl = this.containerTree;
            this.edtDesign.Properties.ShowPopupCloseButton = false;
            this.edtDesign.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("edtDesign.Properties.Buttons"))))});
            // 
            // ChangeRootDesignDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.edtDesign);
            this.Controls.Add(this.containerTree);
            this.Controls.Add(this.labelInventorProject);
            this.Controls.Add(this.checkDeleteDynamicRules);
            this.Name = "ChangeRootDesignDialog";
            this.ShowHelpButton = true;
            this.Controls.SetChildIndex(this.checkDeleteDynamicRules, 0);
            this.Controls.SetChildIndex(this.labelInventorProject, 0);
            this.Controls.SetChildIndex(this.containerTree, 0);
            this.Controls.SetChildIndex(this.edtDesign, 0);
            ((System.ComponentModel.ISupportInitialize)(this.containerTree)).EndInit();
            this.containerTree.ResumeLayout(false);
            this.containerTree.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeDesigns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtDesign.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        CheckBox checkDeleteDynamicRules;
        Label labelInventorProject;
        DevExpress.XtraEditors.PopupContainerControl containerTree;
        TreeDesigns treeDesigns;
        /// <summary>
        /// edtDesign uses containerTree, which holds treeDesigns, as its popup, so the tree only
        /// appears when the editor's drop-down opens.
        /// </summary>
        DevExpress.XtraEditors.PopupContainerEdit edtDesign;
        #endregion

        //====================================================================
        //  ChangeRootDesignDialog
        //
        //  NOTES:
        //      Constructor
        //====================================================================
        public ChangeRootDesignDialog()
        {
            InitializeComponent();

            // Must follow InitializeComponent because treeDesigns is created there;
            // EnableDisableControls then starts with OK disabled, since SelectedDesign was set to
            // null during initialization.
            InitializeEvents();

            EnableDisableControls();
        }

        //=====================================================================
        //  InitializeEvents
        //
        //  NOTES:
        //      We override some events and use some custom ones to detect when
        //      the selected node has changed which in turn updates the text box
        //      and designs collection.
        //=====================================================================
        void InitializeEvents()
        {
            treeDesigns.DesignSelected += new EventHandler<DesignSelectedEventArgs>(treeDesigns_DesignSelected);
        }

        void SetDefaultDesign()
        {
            // Reads the active root through IntentAPI, so an active root must exist when the
            // dialog loads.
            treeDesigns.SelectDesign(IntentAPI.Instance.ActiveRoot.Design);
        }

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The tree is filled before the default design is selected, so the selection has nodes
            // to match.
            treeDesigns.Populate();
            SetDefaultDesign();
        }
        /// <summary>
        ///     - call base implementation to assign any of the specific options selected in the parent dialog to the site
        ///     - apply updates for this dialog
        /// </summary>
        protected override void OnApplyChanges()
        {
            // An IntentException at any step skips the remaining steps and shows a non-modal error
            // dialog; base.OnApplyChanges runs either way.
            try
            {
                // delete the dynamic rules from top-down if required
                if (checkDeleteDynamicRules.Checked)
                {
                    IntentAPI.Instance.ActiveRoot.DeleteDynamicRules(true, true);
                }
                
                // assign design to dynamic rules part to make it simple model with switched root (HC-21698)
                IntentAPI.Instance.ActiveModel.ProjectPart.GetDynamicRules().AddChild("Root", treeDesigns.SelectedDesign);
                                
                // re-evaluate model with new changes
                IntentAPI.Instance.ActiveModel.Render();
            }
            catch (Autodesk.Intent.IntentException ex)
            {
                IntentErrorDialog errorDialog = new IntentErrorDialog(ex, IntentErrorDialog.ButtonOptions.Close);
                errorDialog.Show();
            }
            base.OnApplyChanges();
        }
        #endregion

        //=====================================================================
        //  GetNodeDesign
        //=====================================================================
        static Design GetNodeDesign(TreeListNode node)
        {
            if (null == node)
            {
                return null;
            }
            // Returns null when the node is null or when its "Design" column does not hold a
            // Design.
            return node.GetValue("Design") as Design;
        }

        // ====================================================================
        //  treeDesigns_DesignSelected
        //
        //  NOTES:
        //      Handler to the treeview control representation of a node selected
        // ====================================================================
        void treeDesigns_DesignSelected(object sender, DesignSelectedEventArgs e)
        {
            // Refreshes the OK state first, then shows the chosen design's text and closes the
            // popup so the editor displays the new choice at once.
            EnableDisableControls();
            edtDesign.Text = APIUtil.GetDisplayText(e.SelectedDesign);
            edtDesign.ClosePopup();
            edtDesign.Refresh();
        }

        // ======================================================================
        //  EnableDisableControls
        //
        //  NOTES:
        //      Handler to update controls. In this case, the OK button depends
        //      on something selected in a tree
        // ======================================================================
        private void EnableDisableControls()
        {
            // OK stays disabled until the tree reports a selected design, so apply never runs with
            // a null selection from this dialog.
            OkButtonEnabled = treeDesigns.SelectedDesign != null;
        }

        private void treeDesigns_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            // Re-checks the OK state whenever focus moves to another tree node.
            EnableDisableControls();
        }

        private void treeDesigns_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
        }
    }
}
