/*
 * A wizard page where the user picks an open or browsed Inventor part or assembly to adopt, and a
 * parent design to put the adopted components under. OnInitialize fills the combobox with
 * qualifying open documents, preselects the active document when it qualifies, and seeds the
 * parent design from the wizard's defaults. Browsing for a file, changing the combobox selection,
 * and picking a design from the popup tree or the dialog all update the shared fields
 * _activeDocFile, _parentDesignName and _parentDesignDisplayName, and recompute whether Next is
 * allowed. The chosen file's extension picks the next page. OnDeactivate pushes the chosen
 * document, parent design and design files path back into AdoptWizard, AdoptUtil and the wizard's
 * component list.
 */
#region Imports

using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Inventor;

using Autodesk.Intent;
using Autodesk.Intent.Common.UI.Controls;
using Autodesk.Intent.Utils;
using Autodesk.Intent.InventorUtils;

using DevExpress.XtraEditors.Controls;

using Intent.Adoption.Internal;
using Intent.Adoption.Properties;

#endregion

namespace Intent.Adoption
{
    public class FileToAdoptPage : WizardPage
    {

        #region Members

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private DevExpress.XtraEditors.LabelControl labelFileToAdopt;
        private Autodesk.Intent.Common.UI.Controls.BrowseForFileButton buttonFileToAdopt;
        private DevExpress.XtraEditors.LabelControl labelParentDesign;
        private DevExpress.XtraEditors.PopupContainerEdit popupContainerEdit1;
        private EllipsisButton buttonParentDesign;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl1;
        private ParentDesignTree m_parentDesignTree;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxFileToAdopt;

        /// <summary>
        /// File of the currently chosen document; while it is null the browse dialog starts in
        /// Inventor's workspace folder, and SetNextAdoptWizardPage leaves the next page unchanged.
        /// </summary>
        FileInfo _activeDocFile;
        /// <summary>
        /// Internal name of the chosen parent design; null or empty means none is chosen, which
        /// keeps Next disabled and makes OnActivate show a warning.
        /// </summary>
        string _parentDesignName;
        /// <summary>
        /// Display name paired with _parentDesignName; it is the text shown in popupContainerEdit1.
        /// </summary>
        string _parentDesignDisplayName;

        /// <summary>
        /// Returned through ProceedButtonEnabled; UpdateNextButton is the only code here that
        /// changes it.
        /// </summary>
        private bool _proceedButtonEnabled = true;

        #endregion Members

        #region Boilerplate

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout that wires the browse button, combobox, popup edit and parent design
        /// tree to the handlers below, and starts NextPageName on the assembly flow,
        /// "ComponentSelectionPage".
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileToAdoptPage));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonParentDesign = new Autodesk.Intent.Common.UI.Controls.EllipsisButton();
            this.popupContainerEdit1 = new DevExpress.XtraEditors.PopupContainerEdit();
            this.popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
            this.m_parentDesignTree = new Intent.Adoption.ParentDesignTree();
            this.labelParentDesign = new DevExpress.XtraEditors.LabelControl();
            this.buttonFileToAdopt = new Autodesk.Intent.Common.UI.Controls.BrowseForFileButton();
            this.labelFileToAdopt = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxFileToAdopt = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.pageErrorProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).BeginInit();
            this.popupContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFileToAdopt.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pageErrorProvider
            // 
            resources.ApplyResources(this.pageErrorProvider, "pageErrorProvider");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonParentDesign);
            this.groupBox1.Controls.Add(this.popupContainerEdit1);
            this.groupBox1.Controls.Add(this.labelParentDesign);
            this.groupBox1.Controls.Add(this.buttonFileToAdopt);
            this.groupBox1.Controls.Add(this.comboBoxFileToAdopt);
            this.groupBox1.Controls.Add(this.labelFileToAdopt);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonParentDesign
            // 
            resources.ApplyResources(this.buttonParentDesign, "buttonParentDesign");
            this.buttonParentDesign.Name = "buttonParentDesign";
            this.buttonParentDesign.Click += new System.EventHandler(this.buttonParentDesign_Click);
            // 
            // popupContainerEdit1
            // 
            resources.ApplyResources(this.popupContainerEdit1, "popupContainerEdit1");
            this.popupContainerEdit1.Name = "popupContainerEdit1";
            this.popupContainerEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.popupContainerEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("popupContainerEdit1.Properties.Buttons"))))});
            this.popupContainerEdit1.Properties.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.NoBorder;
            this.popupContainerEdit1.Properties.PopupControl = this.popupContainerControl1;
            this.popupContainerEdit1.Properties.PopupSizeable = false;
            this.popupContainerEdit1.Properties.ShowPopupCloseButton = false;
            this.popupContainerEdit1.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.popupContainerEdit1_ButtonPressed);
            // 
            // popupContainerControl1
            // 
            this.popupContainerControl1.Controls.Add(this.m_parentDesignTree);
            resources.ApplyResources(this.popupContainerControl1, "popupContainerControl1");
            this.popupContainerControl1.Name = "popupContainerControl1";
            // 
            // m_parentDesignTree
            // 
            this.m_parentDesignTree.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            resources.ApplyResources(this.m_parentDesignTree, "m_parentDesignTree");
            this.m_parentDesignTree.Name = "m_parentDesignTree";
            this.m_parentDesignTree.DesignSelected += new System.EventHandler<Intent.Adoption.DesignEventArgs>(this.m_parentDesignTree_DesignSelected);
            // 
            // labelParentDesign
            // 
            resources.ApplyResources(this.labelParentDesign, "labelParentDesign");
            this.labelParentDesign.Name = "labelParentDesign";
            // 
            // buttonFileToAdopt
            // 
            this.buttonFileToAdopt.DialogTitle = null;
            this.buttonFileToAdopt.FileFilter = null;
            this.buttonFileToAdopt.FilterIndex = 0;
            resources.ApplyResources(this.buttonFileToAdopt, "buttonFileToAdopt");
            this.buttonFileToAdopt.InitialDirectory = null;
            this.buttonFileToAdopt.Name = "buttonFileToAdopt";
            this.buttonFileToAdopt.ParentWindow = null;
            this.buttonFileToAdopt.FileSelected += new System.EventHandler<Autodesk.Intent.Common.UI.Controls.FileSelectedEventArgs>(this.buttonFileToAdopt_FileSelected);
            this.buttonFileToAdopt.BeforeShowDialog += new System.EventHandler(this.buttonFileToAdopt_BeforeShowDialog);
            // 
            // labelFileToAdopt
            // 
            resources.ApplyResources(this.labelFileToAdopt, "labelFileToAdopt");
            this.labelFileToAdopt.Name = "labelFileToAdopt";
            // 
            // comboBoxFileToAdopt
            // 
            resources.ApplyResources(this.comboBoxFileToAdopt, "comboBoxFileToAdopt");
            this.comboBoxFileToAdopt.Name = "comboBoxFileToAdopt";
            this.comboBoxFileToAdopt.Properties.Appearance.Options.UseTextOptions = true;
            this.comboBoxFileToAdopt.Properties.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this.comboBoxFileToAdopt.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.comboBoxFileToAdopt.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxFileToAdopt.Properties.Buttons"))))});
            this.comboBoxFileToAdopt.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxFileToAdopt.SelectedIndexChanged += new System.EventHandler(this.comboBoxFileToAdopt_SelectedIndexChanged);
            // 
            // FileToAdoptPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.popupContainerControl1);
            this.Controls.Add(this.groupBox1);
            this.Name = "FileToAdoptPage";
            this.NextPageName = "ComponentSelectionPage";
            ((System.ComponentModel.ISupportInitialize)(this.pageErrorProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).EndInit();
            this.popupContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxFileToAdopt.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Boilerplate

        #region Constructors

        public FileToAdoptPage()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Event Handlers

        /// <summary>
        /// Runs just before the browse dialog opens and points it at the folder of the current
        /// document, falling back to Inventor's workspace folder when no document has been chosen
        /// yet.
        /// </summary>
        private void buttonFileToAdopt_BeforeShowDialog(object sender, EventArgs e)
        {
            BrowseForFileButton ctrl = (BrowseForFileButton)sender;

            if (_activeDocFile == null)
                ctrl.InitialDirectory = AdoptWizard.Instance.TheAdopter.InventorApplication.FileLocations.Workspace;
            else
                ctrl.InitialDirectory = _activeDocFile.DirectoryName;

            ctrl.FileFilter = AdoptWizard.GetString("OpenFileToAdopt_Filter"); ;
            // Filter and title come from localized wizard strings, with filter index 1
            // preselected.
            ctrl.FilterIndex = 1;
            ctrl.DialogTitle = AdoptWizard.GetString("OpenFileToAdopt_Title");
            ctrl.ParentWindow = AdoptWizard.Instance;
        }

        /// <summary>
        /// Accepts only .iam and .ipt paths. A path already listed is simply selected. A new file
        /// is checked for Intent data, opened in Inventor, added to the combobox and selected. Any
        /// other extension only shows a type error and changes nothing.
        /// </summary>
        private void buttonFileToAdopt_FileSelected(object sender, FileSelectedEventArgs e)
        {
            string fileName = e.FileName;
            FileInfo fileInfo = new FileInfo(fileName);

            if (fileInfo.Extension == ".iam" || fileInfo.Extension == ".ipt")
            {
                // If this document is already loaded, don't load it again...
                if (comboBoxFileToAdopt.Properties.Items.Contains(fileName))
                {
                    // Selecting by EditValue avoids opening the same document a second time.
                    comboBoxFileToAdopt.EditValue = fileName;
                }
                else
                {
                    try
                    {
                        // We don't allow the user to adopt a design that's already adopted.
                        // Check if the selected file is an Intent assembly.
                        if (IsIntentAssembly(fileName))
                        {
                            CloseIntentAssembly(fileName);

                            string msg = Properties.Resources.FileToAdopt_IntentAssemblyWarning;
                            string caption = Properties.Resources.Caption_AdoptWizard;
                            MessageBox.Show(AdoptWizard.Instance, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }

                        // The second argument makes Inventor open the document visible.
                        Inventor.Document doc = Adopter.Instance.InventorApplication.Documents.Open(fileName, true);

                        // The placeholder text is the marker for "no file chosen yet": clear it
                        // and re-enable the combobox, then allow Next only if a parent design is
                        // already set.
                        if (comboBoxFileToAdopt.Text == AdoptWizard.GetString("FileToAdopt_SelectFile"))
                        {
                            UpdateCombobox(string.Empty, true);
                            UpdateNextButton(!string.IsNullOrEmpty(_parentDesignName));
                        }

                        // The DocumentInfo wrapper shows the full path in the list; changing
                        // SelectedIndex to the new item raises
                        // comboBoxFileToAdopt_SelectedIndexChanged, which activates the document
                        // and updates the wizard.
                        int ndx = comboBoxFileToAdopt.Properties.Items.Add(new DocumentInfo(doc));
                        comboBoxFileToAdopt.SelectedIndex = ndx;

                        // Recorded so the next browse dialog starts in this file's folder.
                        _activeDocFile = fileInfo;
                    }
                    catch (Exception ex)
                    {
                        string msg = ex.Message;
                    }
                }

                // Also runs for files that were already listed; for example, picking
                // C:\work\bracket.ipt sets NextPageName to "ComponentsPage".
                SetNextAdoptWizardPage(fileInfo);
            }
            else
            {
                // Any other extension is rejected with a message, and the selection and next page
                // stay unchanged.
                string msg = AdoptWizard.GetString("FileToAdopt_FileTypeError");
                string caption = Properties.Resources.Caption_AdoptWizard;
                MessageBox.Show(AdoptWizard.Instance, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion Event Handlers

        #region Methods

        internal override bool ProceedButtonEnabled
        {
            get 
            { 
                return _proceedButtonEnabled; 
            }
        }

        /// <summary>
        /// This page always offers Next, never a finishing action.
        /// </summary>
        internal override AdoptWizard.ProceedButtonAction ProceedButtonState
        {
            get { return AdoptWizard.ProceedButtonAction.Next; }
        }

        /// <summary>
        /// Builds the initial page state from the wizard's active document, then sets the parent
        /// design default; Next ends up disabled when there is no usable document or no parent
        /// design display name.
        /// </summary>
        protected override void OnInitialize()
        {
            Inventor.Document activeDoc = AdoptWizard.Instance.ActiveDocument;

            if (activeDoc != null)
            {
                // Assembly might not have views. We'll check this by counting views.
                // If there are none, we'll open the assembly in a view.
                if (activeDoc.Views.Count == 0)
                {
                    Adopter.Instance.InventorApplication.Documents.Open(activeDoc.FullFileName, true);

                    AdoptWizard.Instance.EditInPlaceDocument = activeDoc;
                }

                //***** 1. Load the FileToAdopt combobox

                // Add all valid open docs to the combobox.
                Inventor.Documents inventorDocuments = Adopter.Instance.InventorApplication.Documents;
                foreach (Inventor.Document doc in inventorDocuments)
                {
                    // A listed document must be open, have at least one view and a non-empty path,
                    // hold no Intent data, and be a part or an assembly.
                    if (doc.Open && doc.Views.Count > 0 && !String.IsNullOrEmpty(doc.FullFileName) && 
                        !IsIntentAssembly(doc.FullFileName) && IsValidDocument(doc))
                    {
                        comboBoxFileToAdopt.Properties.Items.Add(new DocumentInfo(doc));
                    }
                }

                //***** 2. Set the initial value of the combobox

                // Is the active doc valid? If so, select it.
                if (!String.IsNullOrEmpty(activeDoc.FullFileName))
                {
                    // The active document is unusable: nothing is selected, the placeholder prompt
                    // is shown, the combobox stays enabled only if something is listed to pick,
                    // and Next is disabled.
                    if (IsIntentAssembly(activeDoc.FullFileName) || !IsValidDocument(activeDoc))
                    {
                        comboBoxFileToAdopt.SelectedIndex = -1;

                        bool enabled = comboBoxFileToAdopt.Properties.Items.Count > 0;
                        UpdateCombobox(AdoptWizard.GetString("FileToAdopt_SelectFile"), enabled);
                        
                        UpdateNextButton(false);
                    }
                    else
                    {
                        // IndexOf finds the wrapper through DocumentInfo.Equals, which compares
                        // the wrapped document references; if none matches, the index is -1 and
                        // nothing is selected.
                        _activeDocFile = new FileInfo(activeDoc.FullFileName);
                        int ndx = comboBoxFileToAdopt.Properties.Items.IndexOf(new DocumentInfo(activeDoc));
                        comboBoxFileToAdopt.SelectedIndex = ndx;
                    }
                }
                else
                {
                    // Blank doc or no doc, default to first valid doc or no selection
                    comboBoxFileToAdopt.SelectedIndex = (comboBoxFileToAdopt.Properties.Items.Count > 0) ? 0 : -1;
                }

                // _activeDocFile may still be null here, for example on the no-path branch, in
                // which case NextPageName keeps its designer value.
                SetNextAdoptWizardPage(_activeDocFile);
            }
            else
            {
                // No active document at all: the combobox is disabled and shows the prompt, and
                // Next is disabled.
                UpdateCombobox(AdoptWizard.GetString("FileToAdopt_SelectFile"), false);
                UpdateNextButton(false);
            }

            // If neither default design exists, the display name stays as it was (null on a first
            // visit), which disables Next.
            popupContainerEdit1.Text = GetDefaultParentDesign();
            if (String.IsNullOrEmpty(_parentDesignDisplayName))
                UpdateNextButton(false);
        }

        /// <summary>
        /// Determines whether the specified document is an intent assembly.
        /// </summary>
        /// <param name="docFullFileName">Full path and filename for the document.</param>
        /// <returns>True if the document has "intent assembly" Intent data.</returns>
        private bool IsIntentAssembly(string docFullFileName)
        {

            // The result depends only on HasIntentData of an AssemblyDocumentEx built for the
            // path; it is also called with part paths.
            AssemblyDocumentEx assemblyDocEx = new AssemblyDocumentEx(Adopter.Instance.InventorApplication, docFullFileName);
            if (assemblyDocEx.HasIntentData)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method will close the specified Intent assembly.  The document is closed even if it is dirty.
        /// </summary>
        /// <param name="fullFileName">Full path and filename for the Intent assembly.</param>
        private void CloseIntentAssembly(string fullFileName)
        {
            // Only an open assembly whose path matches by PathUtil.PathsAreEqual is closed, so
            // nothing happens for a part path or a file that is not open; the first match wins.
            AssemblyDocument intentAssemblyDoc = null;
            foreach (Inventor.Document openDoc in Adopter.Instance.InventorApplication.Documents)
            {
                if (openDoc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject &&
                    PathUtil.PathsAreEqual(openDoc.FullFileName, fullFileName))
                {
                    intentAssemblyDoc = openDoc as AssemblyDocument;
                    break;
                }
            }

            if (intentAssemblyDoc != null)
            {
                intentAssemblyDoc.Close(true);
            }
        }

        /// <summary>
        /// This is intended to filter open documents, looking for Inventor parts (*.ipt) and Inventor
        /// Assemblies (*.iam) only
        /// </summary>
        private bool IsValidDocument(Inventor.Document doc)
        {
            return (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject) ||
                (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject);
        }

        /// <summary>
        /// The text doubles as a state marker, because other handlers compare
        /// comboBoxFileToAdopt.Text with the localized FileToAdopt_SelectFile string to tell
        /// whether a real file is chosen.
        /// </summary>
        private void UpdateCombobox(string text, bool enabled)
        {
            comboBoxFileToAdopt.Text = text;
            comboBoxFileToAdopt.Enabled = enabled;
        }

        /// <summary>
        /// Only enabling calls WizardPage.EnableProceedButton; disabling just clears the flag that
        /// ProceedButtonEnabled returns.
        /// </summary>
        private void UpdateNextButton(bool enable)
        {
            _proceedButtonEnabled = enable;

            if (enable)
            {
                WizardPage.EnableProceedButton();
            }
        }

        /// <summary>
        /// Prefers the default adopted-components design, then the project root design, each only
        /// if the ProjectDesigns indexer finds it. When neither is found, or ProjectDesigns is
        /// null, both fields keep their previous values, and the display name is returned.
        /// </summary>
        private string GetDefaultParentDesign()
        {
            Autodesk.Intent.DesignsEnumerator designsEnum = AdoptWizard.Instance.ProjectDesigns;
            if (designsEnum != null)
            {
                if (designsEnum[AdoptWizard.Instance.DefaultAdoptedComponentsDesign] != null)
                {
                    _parentDesignName = AdoptWizard.Instance.DefaultAdoptedComponentsDesign;
                    _parentDesignDisplayName = AdoptWizard.Instance.DefaultAdoptedComponentsDesignDisplayName;
                }
                else if (designsEnum[AdoptWizard.Instance.DefaultProjectRootDesign] != null)
                {
                    _parentDesignName = AdoptWizard.Instance.DefaultProjectRootDesign;
                    _parentDesignDisplayName = AdoptWizard.Instance.DefaultProjectRootDesignDisplayName;
                }
            }
            return _parentDesignDisplayName;
        }

        /// <summary>
        /// Reloads the design tree on every activation; a missing parent design triggers a warning,
        /// but the page is still shown.
        /// </summary>
        protected override void OnActivate()
        {
            LoadDesignHierarchy();

            // If no parent design is available, tell the user
            if (string.IsNullOrEmpty(_parentDesignName))
            {
                string msg = Properties.Resources.FileToAdopt_NoParentDesign;
                string caption = Properties.Resources.Caption_AdoptWizard;
                MessageBox.Show(AdoptWizard.Instance, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void LoadDesignHierarchy()
        {
            try
            {
                m_parentDesignTree.RefreshData();
            }
            catch (Exception ex)
            {
                // Errors from refreshing the tree are reported with the full exception text and
                // not rethrown, so activation continues.
                MessageBox.Show("Caught exception accessing design hierarchy:\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs when leaving the page and commits its choices in this order: the selected document,
        /// then the parent design in AdoptUtil, then the components' parent designs, then the
        /// library path.
        /// </summary>
        protected override void OnDeactivate()
        {
            // Remember which doc is selected so this page will preselect properly the next time.
            int ndx = comboBoxFileToAdopt.SelectedIndex;
            if (ndx != -1)
            {
                // Every combobox item is added as a DocumentInfo, so the cast yields the wrapped
                // document.
                DocumentInfo docInfo = comboBoxFileToAdopt.Properties.Items[ndx] as DocumentInfo;
                AdoptWizard.Instance.ActiveDocument = docInfo.InventorDocument;
            }

            AdoptUtil.IntentParentDesign = _parentDesignName;

            // Update the ParentDesign data in the AdoptComponent objects (which are stored in the AdoptWizard).
            UpdateParentDesignsOfComponents();

            // Set the AdoptWizard's current DesignFilesPath as ProjectLibraryPath in the AdoptUtil object.
            UpdateProjectLibraryPath();
        }

        /// <summary>
        /// Components already adopted keep their parent design; every other component gets the
        /// current choice, including an empty name when none is chosen.
        /// </summary>
        private void UpdateParentDesignsOfComponents()
        {
            // Update the ParentDesign data in the AdoptComponent objects (which are stored in the AdoptWizard).
            foreach (AdoptComponent adoptComp in AdoptWizard.Instance.ComponentList)
            {
                if (!adoptComp.AlreadyAdopted)
                {
                    adoptComp.ParentDesign = _parentDesignName;
                    adoptComp.ParentDesignDisplayName = _parentDesignDisplayName;
                }
            }
        }

        /// <summary>
        /// A null design from the tree clears both names; the popup closes either way.
        /// </summary>
        private void m_parentDesignTree_DesignSelected(object sender, DesignEventArgs e)
        {
            if (e.Design != null)
            {
                _parentDesignName = e.Design.Name;
                _parentDesignDisplayName = e.Design.DisplayName;
            }
            else
            {
                _parentDesignName = String.Empty;
                _parentDesignDisplayName = String.Empty;
            }

            popupContainerEdit1.Text = _parentDesignDisplayName;
            popupContainerEdit1.ClosePopup();

            // Next needs both a parent design and a real file. For example, a design is picked
            // while the combobox still shows the prompt, so Next stays disabled.
            UpdateNextButton(!string.IsNullOrEmpty(_parentDesignName) &&
                    comboBoxFileToAdopt.Text != AdoptWizard.GetString("FileToAdopt_SelectFile"));
        }

        /// <summary>
        /// Update the ProjectLibraryPath in AdoptUtil with the newly selected value.
        /// </summary>
        private void UpdateProjectLibraryPath()
        {
            AdoptUtil.ProjectLibraryPath = AdoptWizard.Instance.DesignFilesPath;
        }

        public string ParentDesignName
        {
            get { return _parentDesignName; }
            set { _parentDesignName = value; }
        }

        public string ParentDesignDisplayName
        {
            get { return _parentDesignDisplayName; }
            set { _parentDesignDisplayName = value; }
        }

        /// <summary>
        /// The dialog opens on the current parent design and is disposed after closing; only OK
        /// applies its focused design.
        /// </summary>
        private void buttonParentDesign_Click(object sender, EventArgs e)
        {
            using(SelectParentDesignDlg selectParentDesignDlg = new SelectParentDesignDlg(this.ParentDesignName))
            {
                DialogResult result = selectParentDesignDlg.ShowDialog(this.FindForm());
                if (result == DialogResult.OK)
                    SelectParentDesignDlg_OKButtonPressed(selectParentDesignDlg.FocusedDesign);
            }
        }

        void SelectParentDesignDlg_OKButtonPressed(Design selectedParentDesign)
        {
            if (selectedParentDesign != null)
            {
                _parentDesignName = selectedParentDesign.Name;
                _parentDesignDisplayName = selectedParentDesign.DisplayName;
                this.popupContainerEdit1.Text = selectedParentDesign.DisplayName;
            }
            else
            {
                _parentDesignName = string.Empty;
                _parentDesignDisplayName = string.Empty;
                this.popupContainerEdit1.Text = string.Empty;
            }

            // Refocuses the popup tree so it shows the same design the dialog chose.
            this.m_parentDesignTree.SetFocusedDesign(_parentDesignName);

            UpdateNextButton(!string.IsNullOrEmpty(_parentDesignName) &&
                    comboBoxFileToAdopt.Text != AdoptWizard.GetString("FileToAdopt_SelectFile"));
        }

        /// <summary>
        /// Things that are done based on the selection made in the combobox:
        /// 1. Set the _activeDocFile
        /// 2. Activate the selected document in Inventor
        /// 3. Set the AdoptWizard's selected inventor doc
        /// 4. Update next button to be enabled or not.
        /// </summary>
        private void comboBoxFileToAdopt_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns at once while initializing is set.
            if (initializing)
                return;

            // EditValue's text is a full path, either from DocumentInfo.ToString or from the
            // string set when a listed file is browsed again.
            string fileName = comboBoxFileToAdopt.EditValue.ToString();
            _activeDocFile = new FileInfo(fileName);

            // Activates the matching open document in Inventor when one is found.
            Inventor.Document doc = AdoptUtil.FindInventorDocument(fileName);
            if (doc != null)
                doc.Activate();
            
            // Next follows whether a parent design is set. A pick with no matching open document
            // leaves the button as it was.
            if (doc != null && !IsIntentAssembly(doc.FullFileName))
                UpdateNextButton(!string.IsNullOrEmpty(_parentDesignName));
            // The wizard's active document is replaced on every pick, null included, and the
            // wizard is then reinitialized.
            AdoptWizard.Instance.ActiveDocument = doc;

            AdoptWizard.Instance.InitializeWizard();

            SetNextAdoptWizardPage(_activeDocFile);
        }

        /// <summary>
        /// Reloads the tree and focuses the named design without changing this page's stored parent
        /// design fields.
        /// </summary>
        public void UpdateDefaultParentDesignData(string designName)
        {
            m_parentDesignTree.RefreshData();
            m_parentDesignTree.SetFocusedDesign(designName);
        }

        private void popupContainerEdit1_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Pressing the popup's button focuses the tree on the stored parent design so the list
            // opens at the current choice.
            this.m_parentDesignTree.SetFocusedDesign(_parentDesignName);
        }

        /// <summary>
        /// Maps the extension to the next page: .iam goes to "ComponentSelectionPage", .ipt goes to
        /// "ComponentsPage". A null file or any other extension leaves NextPageName unchanged.
        /// </summary>
        private void SetNextAdoptWizardPage(FileInfo fileInfo)
        {
            if (fileInfo != null)
            {
                if (fileInfo.Extension == ".iam")
                {
                    NextPageName = "ComponentSelectionPage";
                }
                else if (fileInfo.Extension == ".ipt")
                {
                    NextPageName = "ComponentsPage";
                }
            }
        }

        #endregion Methods

        #region Private Classes

        /// <summary>
        /// This class exists only for storing selected items in the FileToAdopt Combobox. Inventor provides no way to set an objects' ToString(),
        /// So we can't pass inventor Documents directly into a combobox. Instead, this class simply wraps one and provides necessary
        /// context members (ToString(), Equals(), etc.).
        /// </summary>
        private class DocumentInfo
        {
            private readonly Inventor.Document m_inventorDocument;

            internal DocumentInfo(Inventor.Document doc)
            {
                m_inventorDocument = doc;
            }

            internal Inventor.Document InventorDocument
            {
                get { return m_inventorDocument; }
            }

            public override string ToString()
            {
                // The full path is both the text shown in the combobox and the value the selection
                // handler reads back as EditValue.
                return m_inventorDocument.FullFileName;
            }

            /// <summary>
            /// Two wrappers are equal only when they wrap the same document reference; a string is
            /// equal when PathUtil.PathsAreEqual matches it to the wrapped document's path.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                DocumentInfo di = obj as DocumentInfo;
                if (di != null)
                {
                    return (InventorDocument == di.InventorDocument);
                }

                string s = obj as string;
                if (s != null)
                {
                    return PathUtil.PathsAreEqual(InventorDocument.FullFileName, s);
                }

                return false;
            }

            public override int GetHashCode()
            {
                // The hash follows the wrapped document, matching the wrapper-to-wrapper case of
                // Equals.
                return m_inventorDocument.GetHashCode();
            }
        }

        #endregion Private Classes
    }
}
