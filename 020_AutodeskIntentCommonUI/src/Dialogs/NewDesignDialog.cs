/*
 * Lets the user name a new design, choose its parent from the project designs and optionally
 * choose a system design, enabling OK only while all three inputs are valid. Each picker is a
 * popup editor holding a tree list bound to a table from a DesignsEnumerator. Focusing a node
 * stores its Design in _parentDesign or _systemDesign and shows its display name in the editor.
 * Closing a popup, toggling the checkbox and editing the name each recompute one validity flag,
 * and UpdateOkButton combines the flags. The full constructor must run first to store the inputs
 * and bind the trees; OnLoad then makes the name unique and validates it, and OnValidateData runs
 * a final check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI.Properties;
using Autodesk.Intent.DevXUtils;
using Autodesk.Intent.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Intent.Common.UI.Dialogs
{
    public class NewDesignDialog : CommonModalDialog
    {
        #region Class Member Variables

        /// <summary>
        /// Fixed pixel height for both popup panels; their width follows the parent editor's width,
        /// set in OnLoad and on SizeChanged.
        /// </summary>
        private const int PopupContainerControlHeight = 150;
        private IContainer components;

        private ErrorProvider errorProvider1;
        private CheckBox systemDesignCheckBox;

        /// <summary>
        /// Starts as the constructor argument and is replaced whenever the parent tree's focused
        /// node changes, becoming null if that row has no Design.
        /// </summary>
        private Design _parentDesign;
        /// <summary>
        /// When the constructor gets null, this falls back to _defaultSystemDesign, so it can hold
        /// a design even while the checkbox is cleared.
        /// </summary>
        private Design _systemDesign;
        private Design _defaultSystemDesign;

        /// <summary>
        /// Supplies the parent tree's table and is also the set the new name is checked against in
        /// ValidateDesignName.
        /// </summary>
        private DesignsEnumerator _projectDesigns;
        private DesignsEnumerator _systemDesigns;

        private DevExpress.XtraEditors.PopupContainerControl systemDesignsPopupContainerControl;
        private DevExpress.XtraEditors.PopupContainerControl parentDesignPopupContainerControl;

		private TextBox newDesignNameTextBox;
		private DevExpress.XtraTreeList.TreeList systemDesignTreeList;
		private DevExpress.XtraTreeList.Columns.TreeListColumn SystemDesignColumn;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraTreeList.TreeList parentDesignTreeList;
		private DevExpress.XtraTreeList.Columns.TreeListColumn ParentDesignColumn;
		private DevExpress.XtraEditors.PopupContainerEdit systemDesignsPopupContainerEdit;
		private DevExpress.XtraEditors.PopupContainerEdit parentDesignPopupContainerEdit;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Node found by the display-name search on a tree's first AfterFocusNode, cached together
        /// with its ID in the fields below.
        /// </summary>
        private TreeListNode _parentDesignFocusedTreeNode;
        private TreeListNode _systemDesignFocusedTreeNode;
        private int _parentDesignFocusedTreeNodeID = -1;
        private int _systemDesignFocusedTreeNodeID = -1;
        /// <summary>
        /// When true, OnValidateData asks for confirmation if the system design fails the
        /// IsCustomDesign test.
        /// </summary>
        private bool validateSystemDesignMixins = false;
        private ImageList imageList1;

        private PersistWindowState pws;
        /// <summary>
        /// Combined by UpdateOkButton. The parent and system flags start true in the constructor;
        /// the name flag is set by the first ValidateDesignName call in OnLoad.
        /// </summary>
        private bool designNameIsValid;
        private bool parentDesignIsValid;
        private bool systemDesignIsValid;
        /// <summary>
        /// Caller-supplied test, required to be non-null, applied to _systemDesign in
        /// OnValidateData.
        /// </summary>
        private Predicate<Design> IsCustomDesign;
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Builds the layout. Each popup panel holds a single-column tree bound to the DisplayName
		/// field and is attached to its editor through PopupControl. The tree and editor events are
		/// wired to the handlers below; only the parent tree has a FilterNode handler, and only the
		/// parent editor reacts to size changes.
		/// </summary>
		private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewDesignDialog));
			System.Windows.Forms.Label label1;
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.systemDesignCheckBox = new System.Windows.Forms.CheckBox();
			this.parentDesignPopupContainerControl = new DevExpress.XtraEditors.PopupContainerControl();
			this.parentDesignTreeList = new DevExpress.XtraTreeList.TreeList();
			this.ParentDesignColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.systemDesignsPopupContainerControl = new DevExpress.XtraEditors.PopupContainerControl();
			this.systemDesignTreeList = new DevExpress.XtraTreeList.TreeList();
			this.SystemDesignColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.newDesignNameTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.systemDesignsPopupContainerEdit = new DevExpress.XtraEditors.PopupContainerEdit();
			this.parentDesignPopupContainerEdit = new DevExpress.XtraEditors.PopupContainerEdit();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.parentDesignPopupContainerControl)).BeginInit();
			this.parentDesignPopupContainerControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.parentDesignTreeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.systemDesignsPopupContainerControl)).BeginInit();
			this.systemDesignsPopupContainerControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.systemDesignTreeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.systemDesignsPopupContainerEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.parentDesignPopupContainerEdit.Properties)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// systemDesignCheckBox
			// 
			resources.ApplyResources(this.systemDesignCheckBox, "systemDesignCheckBox");
			this.systemDesignCheckBox.Name = "systemDesignCheckBox";
			this.systemDesignCheckBox.UseVisualStyleBackColor = true;
			this.systemDesignCheckBox.CheckedChanged += new System.EventHandler(this.systemDesignCheckBox_CheckedChanged);
			// 
			// parentDesignPopupContainerControl
			// 
			this.parentDesignPopupContainerControl.Controls.Add(this.parentDesignTreeList);
			resources.ApplyResources(this.parentDesignPopupContainerControl, "parentDesignPopupContainerControl");
			this.parentDesignPopupContainerControl.Name = "parentDesignPopupContainerControl";
			// 
			// parentDesignTreeList
			// 
			this.parentDesignTreeList.Appearance.FixedLine.BackColor = System.Drawing.Color.Transparent;
			this.parentDesignTreeList.Appearance.FixedLine.BackColor2 = System.Drawing.Color.Transparent;
			this.parentDesignTreeList.Appearance.FixedLine.BorderColor = System.Drawing.Color.Transparent;
			this.parentDesignTreeList.Appearance.FixedLine.Options.UseBackColor = true;
			this.parentDesignTreeList.Appearance.FixedLine.Options.UseBorderColor = true;
			this.parentDesignTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.ParentDesignColumn});
			resources.ApplyResources(this.parentDesignTreeList, "parentDesignTreeList");
			this.parentDesignTreeList.Name = "parentDesignTreeList";
			this.parentDesignTreeList.OptionsBehavior.EnableFiltering = true;
			this.parentDesignTreeList.OptionsMenu.EnableColumnMenu = false;
			this.parentDesignTreeList.OptionsMenu.EnableFooterMenu = false;
			this.parentDesignTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.parentDesignTreeList.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.parentDesignTreeList.OptionsView.ShowColumns = false;
			this.parentDesignTreeList.OptionsView.ShowHorzLines = false;
			this.parentDesignTreeList.OptionsView.ShowIndicator = false;
			this.parentDesignTreeList.OptionsView.ShowVertLines = false;
			this.parentDesignTreeList.SelectImageList = this.imageList1;
			this.parentDesignTreeList.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.parentDesignTreeList_AfterFocusNode);
			this.parentDesignTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.parentDesignTreeList_FocusedNodeChanged);
			this.parentDesignTreeList.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(this.designTreeList_CustomDrawNodeImages);
			this.parentDesignTreeList.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(this.designTreeList_GetSelectImage);
			this.parentDesignTreeList.FilterNode += new DevExpress.XtraTreeList.FilterNodeEventHandler(this.parentDesignTreeList_FilterNode);
			// 
			// ParentDesignColumn
			// 
			resources.ApplyResources(this.ParentDesignColumn, "ParentDesignColumn");
			this.ParentDesignColumn.FieldName = "DisplayName";
			this.ParentDesignColumn.Name = "ParentDesignColumn";
			this.ParentDesignColumn.OptionsColumn.AllowEdit = false;
			this.ParentDesignColumn.OptionsColumn.AllowMove = false;
			this.ParentDesignColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.ParentDesignColumn.OptionsColumn.AllowSort = false;
			this.ParentDesignColumn.OptionsColumn.ReadOnly = true;
			this.ParentDesignColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// systemDesignsPopupContainerControl
			// 
			this.systemDesignsPopupContainerControl.Controls.Add(this.systemDesignTreeList);
			resources.ApplyResources(this.systemDesignsPopupContainerControl, "systemDesignsPopupContainerControl");
			this.systemDesignsPopupContainerControl.Name = "systemDesignsPopupContainerControl";
			// 
			// systemDesignTreeList
			// 
			this.systemDesignTreeList.Appearance.FixedLine.BackColor = System.Drawing.Color.Transparent;
			this.systemDesignTreeList.Appearance.FixedLine.BackColor2 = System.Drawing.Color.Transparent;
			this.systemDesignTreeList.Appearance.FixedLine.BorderColor = System.Drawing.Color.Transparent;
			this.systemDesignTreeList.Appearance.FixedLine.Options.UseBackColor = true;
			this.systemDesignTreeList.Appearance.FixedLine.Options.UseBorderColor = true;
			this.systemDesignTreeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.SystemDesignColumn});
			resources.ApplyResources(this.systemDesignTreeList, "systemDesignTreeList");
			this.systemDesignTreeList.Name = "systemDesignTreeList";
			this.systemDesignTreeList.OptionsBehavior.EnableFiltering = true;
			this.systemDesignTreeList.OptionsMenu.EnableColumnMenu = false;
			this.systemDesignTreeList.OptionsMenu.EnableFooterMenu = false;
			this.systemDesignTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.systemDesignTreeList.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.systemDesignTreeList.OptionsView.ShowColumns = false;
			this.systemDesignTreeList.OptionsView.ShowHorzLines = false;
			this.systemDesignTreeList.OptionsView.ShowIndicator = false;
			this.systemDesignTreeList.OptionsView.ShowVertLines = false;
			this.systemDesignTreeList.SelectImageList = this.imageList1;
			this.systemDesignTreeList.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.systemDesignTreeList_AfterFocusNode);
			this.systemDesignTreeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.systemDesignTreeList_FocusedNodeChanged);
			this.systemDesignTreeList.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(this.designTreeList_CustomDrawNodeImages);
			this.systemDesignTreeList.GetSelectImage += new DevExpress.XtraTreeList.GetSelectImageEventHandler(this.designTreeList_GetSelectImage);
			// 
			// SystemDesignColumn
			// 
			resources.ApplyResources(this.SystemDesignColumn, "SystemDesignColumn");
			this.SystemDesignColumn.FieldName = "DisplayName";
			this.SystemDesignColumn.Name = "SystemDesignColumn";
			this.SystemDesignColumn.OptionsColumn.AllowEdit = false;
			this.SystemDesignColumn.OptionsColumn.AllowMove = false;
			this.SystemDesignColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.SystemDesignColumn.OptionsColumn.AllowSort = false;
			this.SystemDesignColumn.OptionsColumn.ReadOnly = true;
			this.SystemDesignColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// newDesignNameTextBox
			// 
			resources.ApplyResources(this.newDesignNameTextBox, "newDesignNameTextBox");
			this.newDesignNameTextBox.Name = "newDesignNameTextBox";
			this.newDesignNameTextBox.TextChanged += new System.EventHandler(this.newDesignNameTextBox_TextChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// systemDesignsPopupContainerEdit
			// 
			resources.ApplyResources(this.systemDesignsPopupContainerEdit, "systemDesignsPopupContainerEdit");
			this.systemDesignsPopupContainerEdit.Name = "systemDesignsPopupContainerEdit";
			this.systemDesignsPopupContainerEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
			this.systemDesignsPopupContainerEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.systemDesignsPopupContainerEdit.Properties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.NoBorder;
			this.systemDesignsPopupContainerEdit.Properties.PopupControl = this.systemDesignsPopupContainerControl;
			this.systemDesignsPopupContainerEdit.Properties.ShowPopupCloseButton = false;
			this.systemDesignsPopupContainerEdit.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.systemDesignPopupContainerEdit_Closed);
			this.systemDesignsPopupContainerEdit.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.systemDesignsPopupContainerEdit_QueryCloseUp);
			// 
			// parentDesignPopupContainerEdit
			// 
			resources.ApplyResources(this.parentDesignPopupContainerEdit, "parentDesignPopupContainerEdit");
			this.parentDesignPopupContainerEdit.Name = "parentDesignPopupContainerEdit";
			this.parentDesignPopupContainerEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
			this.parentDesignPopupContainerEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.parentDesignPopupContainerEdit.Properties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.NoBorder;
			this.parentDesignPopupContainerEdit.Properties.PopupControl = this.parentDesignPopupContainerControl;
			this.parentDesignPopupContainerEdit.Properties.ShowPopupCloseButton = false;
			this.parentDesignPopupContainerEdit.SizeChanged += new System.EventHandler(this.parentDesignPopupContainerEdit_SizeChanged);
			this.parentDesignPopupContainerEdit.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.parentDesignPopupContainerEdit_Closed);
			this.parentDesignPopupContainerEdit.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.parentDesignPopupContainerEdit_QueryCloseUp);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.systemDesignsPopupContainerEdit, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.systemDesignCheckBox, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.newDesignNameTextBox, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.parentDesignPopupContainerEdit, 0, 3);
			this.tableLayoutPanel1.Controls.Add(label1, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// NewDesignDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.systemDesignsPopupContainerControl);
			this.Controls.Add(this.parentDesignPopupContainerControl);
			this.Name = "NewDesignDialog";
			this.Controls.SetChildIndex(this.parentDesignPopupContainerControl, 0);
			this.Controls.SetChildIndex(this.systemDesignsPopupContainerControl, 0);
			this.Controls.SetChildIndex(this.tableLayoutPanel1, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.parentDesignPopupContainerControl)).EndInit();
			this.parentDesignPopupContainerControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.parentDesignTreeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.systemDesignsPopupContainerControl)).EndInit();
			this.systemDesignsPopupContainerControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.systemDesignTreeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.systemDesignsPopupContainerEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.parentDesignPopupContainerEdit.Properties)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

        /// <summary>
        /// Throws InvalidOperationException unless DesignMode is true when the check runs, after
        /// the controls have been built.
        /// </summary>
        public NewDesignDialog()
        {
            InitializeComponent();

            if (!this.DesignMode)
            {
                throw new InvalidOperationException("This constructor is only for the Visual Studio designer");
            }
        }

        /// <summary>
        /// Throws ArgumentNullException if projectDesigns, systemDesigns, parentDesign or
        /// isCustomDesign is null; systemDesign and defaultSystemDesign may be null.
        /// </summary>
        public NewDesignDialog(Design parentDesign, Design systemDesign, Design defaultSystemDesign,
            DesignsEnumerator projectDesigns, DesignsEnumerator systemDesigns, Predicate<Design> isCustomDesign)
        {
            InitializeComponent();
            pws = new PersistWindowState(this);

            if (projectDesigns == null)
                throw new ArgumentNullException("projectDesigns");
            _projectDesigns = projectDesigns;
            if (systemDesigns == null)
                throw new ArgumentNullException("systemDesigns");
            _systemDesigns = systemDesigns;


            if (parentDesign == null)
                throw new ArgumentNullException("parentDesign");
            _parentDesign = parentDesign;

            if (isCustomDesign == null)
            {
                throw new ArgumentNullException("isCustomDesign");
            }
            IsCustomDesign = isCustomDesign;

            _systemDesign = systemDesign;
            _defaultSystemDesign = defaultSystemDesign;
            // Both pickers start valid because the parent is known to be non-null, and the system
            // picker either has a design or is disabled.
            parentDesignIsValid = true;
            systemDesignIsValid = true;

            // Must follow the field assignments, since InitializeControls reads them.
            InitializeControls();
        }

        private void InitializeControls()
        {
            // These tables become the tree data sources; the column shows each row's DisplayName
            // field, and GetNodeDesign reads the Design field of the same rows.
            LibraryDataTable projectDesignsTable = _projectDesigns.GetDataTable(true,false,true);
            parentDesignTreeList.DataSource = projectDesignsTable;

            LibraryDataTable systemDesignsTable = _systemDesigns.GetDataTable(true, true, false);
            systemDesignTreeList.DataSource = systemDesignsTable;

            parentDesignPopupContainerEdit.Text = _parentDesign.DisplayName;
            // With no system design given, the checkbox is cleared and the editor disabled, but
            // _systemDesign is preloaded with the default so that checking the box later shows the
            // default's name.
            if (_systemDesign == null)
            {
                systemDesignCheckBox.Checked = false;
                systemDesignsPopupContainerEdit.Enabled = false;
                _systemDesign = _defaultSystemDesign;
            }
            else
            {
                systemDesignCheckBox.Checked = true;
                systemDesignsPopupContainerEdit.Enabled = true;
                systemDesignsPopupContainerEdit.Text = _systemDesign.DisplayName;
            }
        }
        /// <summary>
        /// The name box's starting text is replaced with a unique variant from the utilities
        /// service. The popups are sized to the parent editor's width once the form is loaded, and
        /// the text is selected for overtyping. The name is then validated so that the OK button
        /// reflects it before any typing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Create a unique design name
            string validDuplicateName = IntentAPI.Instance.Utilities.UniqueName(newDesignNameTextBox.Text);
            newDesignNameTextBox.Text = validDuplicateName;
            int containerWidth = parentDesignPopupContainerEdit.Size.Width;
            parentDesignPopupContainerControl.Size = new Size(containerWidth, PopupContainerControlHeight);
            systemDesignsPopupContainerControl.Size = new Size(containerWidth, PopupContainerControlHeight);

            newDesignNameTextBox.SelectAll();

            ValidateDesignName();
        }

        #region Public Properties

        public string DesignName
        {
            get
            {
                return newDesignNameTextBox.Text;
            }
        }

        /// <summary>
        /// Reports Name, not DisplayName, of the chosen parent.
        /// </summary>
        public string ParentDesignName
        {
            get
            {
                return _parentDesign.Name;
            }
        }

        /// <summary>
        /// Null whenever the checkbox is cleared, even if _systemDesign holds the default;
        /// ValidateDesignName passes this value to the name check.
        /// </summary>
        public string SystemDesignName
        {
            get
            {
                if ((systemDesignCheckBox.Checked == true) && (_systemDesign != null))
                    return _systemDesign.Name;
                else
                    return null;
            }
        }

        public bool ValidateSystemDesignMixins
        {
            get { return validateSystemDesignMixins; }
            set { validateSystemDesignMixins = value; }
        }
        #endregion
        
        /// <summary>
        /// Returns false if any child control fails validation. With mixin validation on, a system
        /// design failing IsCustomDesign needs a Yes in the warning box. The resource text stores
        /// line breaks as a literal backslash-n, which is turned into real newlines first.
        /// </summary>
        protected override bool OnValidateData()
        {
            if (!this.ValidateChildren())
            {
                return false;
            }
            if (validateSystemDesignMixins)
            {
                if (!IsCustomDesign(_systemDesign))
                {
                    // Ask the user to confirm when the system design is not a custom design.
                    string warningMessage = Resources.Warning_SystemDesignNoIvVanillaAssembly.Replace(@"\n", Environment.NewLine);
                    DialogResult msgResult = MessageBox.Show(this, warningMessage, Resources.Title_CreateDesign,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    return (msgResult == DialogResult.Yes);
                }
            }
            return true;
        }

        private void UpdateOkButton()
        {
            // True only when the name, parent and system flags are all true.
            OkButtonEnabled = designNameIsValid && parentDesignIsValid && systemDesignIsValid;
        }

        private void newDesignNameTextBox_TextChanged(object sender, EventArgs e)
        {
            ValidateDesignName();
        }

        /// <summary>
        /// An empty message from ValidateNewDesignName means the name is valid; any other text is
        /// shown by the error provider and turns the name red.
        /// </summary>
        private void ValidateDesignName()
        {
            string errorMessage = APIUtil.ValidateNewDesignName(DesignName, _projectDesigns, SystemDesignName);
            errorProvider1.SetError(newDesignNameTextBox, errorMessage);

            designNameIsValid = (errorMessage.Length == 0);
            newDesignNameTextBox.ForeColor = designNameIsValid ? SystemColors.ControlText : Color.Red;
            UpdateOkButton();
        }

        /// <summary>
        /// Clearing the box removes any system-design error and marks that picker valid, since no
        /// system design will be used. Checking it shows the held design's name but leaves
        /// systemDesignIsValid unchanged.
        /// </summary>
        private void systemDesignCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            systemDesignsPopupContainerEdit.Enabled = systemDesignCheckBox.Checked;
            if (systemDesignCheckBox.Checked)
            {
                systemDesignsPopupContainerEdit.Text = _systemDesign != null ? _systemDesign.DisplayName : string.Empty;
            }
            else
            {
                errorProvider1.SetError(systemDesignsPopupContainerEdit, string.Empty);
                systemDesignIsValid = true;
            }
            UpdateOkButton();
        }

        /// <summary>
        /// Returns null for a null node, or for a row whose Design value is not a Design.
        /// </summary>
        private static Design GetNodeDesign(TreeListNode node)
        {
            if (node == null)
                return null;
            return node.GetValue("Design") as Design;
        }

        private void designTreeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            OnCustomDrawNodeImages(e);
        }
        /// <summary>
        /// Each node shows its design's own icon, or the generic design icon from resources when
        /// the row has no Design. Setting Handled stops the default image drawing.
        /// </summary>
        internal static void OnCustomDrawNodeImages(CustomDrawNodeImagesEventArgs e)
        {
            var design = GetNodeDesign(e.Node);
            Icon icon = design != null ? design.Icon : Autodesk.Intent.Common.UI.Properties.Resources.Design;
            TreeListUtil.DrawCustomNodeImage(icon, e);
            e.Handled = true;
        }

        private void designTreeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            // Index -1 leaves the select image empty, so the icon drawn above is the only image.
            e.NodeImageIndex = -1;
        }

        /// <summary>
        /// Focusing a row updates the chosen parent at once. The popup closes only when the mouse
        /// is over a row or a design cell, so keyboard navigation keeps it open. A row without a
        /// Design blanks the editor and leaves _parentDesign null, which QueryCloseUp and Closed
        /// then act on.
        /// </summary>
        private void parentDesignTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            _parentDesign = GetNodeDesign(e.Node);

            if (_parentDesign != null)
            {
                parentDesignPopupContainerEdit.Text = _parentDesign.DisplayName;
                SetFocusedTreeNode(parentDesignTreeList, e.Node.Id);

                if (this.IsPointOnTreeItem(sender as TreeList))
                {
                    parentDesignPopupContainerEdit.ClosePopup();
                }
            }
            else
            {
                parentDesignPopupContainerEdit.Text = String.Empty;
            }
        }

        /// <summary>
        /// Mirrors the parent handler for the system design tree and editor.
        /// </summary>
        private void systemDesignTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            _systemDesign = GetNodeDesign(e.Node);

            if (_systemDesign != null)
            {
                systemDesignsPopupContainerEdit.Text = _systemDesign.DisplayName;
                SetFocusedTreeNode(systemDesignTreeList, e.Node.Id);

                if (this.IsPointOnTreeItem(sender as TreeList))
                {
                    systemDesignsPopupContainerEdit.ClosePopup();
                }
            }
            else
            {
                systemDesignsPopupContainerEdit.Text = String.Empty;
            }
        }

        private bool IsPointOnTreeItem(TreeList tree)
        {
            // Hit-tests the current mouse position in tree coordinates; a row hit, or a cell in
            // either design column, counts as on an item.
            System.Drawing.Point position = tree.PointToClient(Control.MousePosition);
            TreeListHitInfo hitInfo = tree.CalcHitInfo(position);
            if ((hitInfo.HitInfoType == HitInfoType.Cell && (hitInfo.Column == ParentDesignColumn || hitInfo.Column == SystemDesignColumn))
                || hitInfo.HitInfoType == HitInfoType.Row)
            {
                return true;
            }

            return false;
        }

        private void parentDesignTreeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            // On the first focus, while no node is cached, searches for the row matching the
            // current parent so that the popup opens on it.
            if (_parentDesign != null && _parentDesignFocusedTreeNode == null)
            {
                InitializeTreeNode(parentDesignTreeList, _parentDesignFocusedTreeNode, _parentDesign, true);
            }
        }

        private void systemDesignTreeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            if (_systemDesign != null && _systemDesignFocusedTreeNode == null)
            {
                InitializeTreeNode(systemDesignTreeList, _systemDesignFocusedTreeNode, _systemDesign, false);
            }
        }

        /// <summary>
        /// Without a cached node, scans IDs from 0 to AllNodesCount-1, skips IDs that find no node,
        /// and compares display names. Each match is cached and focused, so when names repeat the
        /// last match wins. Focusing raises FocusedNodeChanged, which updates the editor text. With
        /// a cached node, refocuses it by its stored ID. designToSelect must be non-null; both
        /// callers check this.
        /// </summary>
        private void InitializeTreeNode(TreeList treeList, TreeListNode focusedNode, Design designToSelect, bool isParentDesignTree)
        {
            if (focusedNode == null)
            {
                int nodesCount = treeList.AllNodesCount;
                for (int i = 0; i < nodesCount; i++)
                {
                    TreeListNode tNode = treeList.FindNodeByID(i);
                    if (tNode != null)
                    {
                        Design d1 = tNode.GetValue("Design") as Design;
                        if (d1 != null && d1.DisplayName == designToSelect.DisplayName)
                        {
                            if (isParentDesignTree)
                            {
                                _parentDesignFocusedTreeNode = tNode;
                                _parentDesignFocusedTreeNodeID = tNode.Id;
                            }
                            else
                            {
                                _systemDesignFocusedTreeNode = tNode;
                                _systemDesignFocusedTreeNodeID = tNode.Id;
                            }

                            SetFocusedTreeNode(treeList, tNode.Id);
                        }
                    }
                }
            }
            else
            {
                if (isParentDesignTree)
                {
                    SetFocusedTreeNode(treeList, _parentDesignFocusedTreeNodeID);
                }
                else
                {
                    SetFocusedTreeNode(treeList, _systemDesignFocusedTreeNodeID);
                }
            }
        }

        private static void SetFocusedTreeNode(TreeList treeList, int treeNodeID)
        {
            // Gives the tree input focus before moving its focused node; an ID that is not found
            // yields a null node.
            treeList.Select();
            TreeListNode tNode = treeList.FindNodeByID(treeNodeID);
            treeList.FocusedNode = tNode;
        }

        /// <summary>
        /// Both popups follow this editor's width, since both editors sit in the same layout
        /// column.
        /// </summary>
        private void parentDesignPopupContainerEdit_SizeChanged(object sender, EventArgs e)
        {
            int width = parentDesignPopupContainerEdit.Size.Width;
            parentDesignPopupContainerControl.Size = new Size(width, PopupContainerControlHeight);
            systemDesignsPopupContainerControl.Size = new Size(width, PopupContainerControlHeight);
        }

        /// <summary>
        /// Keeps the popup open while no parent is held, so the user must pick a row that carries a
        /// Design.
        /// </summary>
        private void parentDesignPopupContainerEdit_QueryCloseUp(object sender, CancelEventArgs e)
        {
            if (_parentDesign == null)
                e.Cancel = true;
        }

        private void systemDesignsPopupContainerEdit_QueryCloseUp(object sender, CancelEventArgs e)
        {
            if (_systemDesign == null)
                e.Cancel = true;
        }

        private void parentDesignPopupContainerEdit_Closed(object sender, ClosedEventArgs e)
        {
            // Once the popup closes, the parent flag and error icon follow whether a parent is
            // held, and then OK is refreshed.
            if (_parentDesign == null)
            {
                errorProvider1.SetError(parentDesignPopupContainerEdit, Resources.NewDesignDialog_InvalidParentDesign);
                parentDesignIsValid = false;
            }
            else
            {
                errorProvider1.SetError(parentDesignPopupContainerEdit, string.Empty);
                parentDesignIsValid = true;
            }
            UpdateOkButton();
        }

        private void systemDesignPopupContainerEdit_Closed(object sender, ClosedEventArgs e)
        {
            // Same rule for the system picker, using its own error text and flag.
            if (_systemDesign == null)
            {
                errorProvider1.SetError(systemDesignsPopupContainerEdit, Resources.NewDesignDialog_InvalidSystemDesign);
                systemDesignIsValid = false;
            }
            else
            {
                errorProvider1.SetError(systemDesignsPopupContainerEdit, string.Empty);
                systemDesignIsValid = true;
            }
            UpdateOkButton();
        }

        private void parentDesignTreeList_FilterNode(object sender, FilterNodeEventArgs e)
        {
            // ExcludeBinaryDesignNode decides which parent-tree nodes the filter hides; the system
            // tree is not filtered.
            APIUtil.ExcludeBinaryDesignNode(e);
        }
	}
}
