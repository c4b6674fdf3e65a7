using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Autodesk.Intent;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.Common.UI.Dialogs;
using Inventor;

using Intent.Adoption.Internal;
using Intent.Adoption.Schemas.AdoptInstructions;

namespace Intent.Adoption
{
    /// <summary>
    /// The adoption wizard. Its host hands it the project through the IAdoptWizard setters, then
    /// Run shows the pages: the file to adopt and its parent design, the components of an
    /// assembly to adopt, their design names, a summary, and the progress of the adoption that
    /// Start runs. Back returns to the pages shown before; Finish closes the wizard with OK.
    /// </summary>
    public class AdoptWizard : CommonForm, IAdoptWizard
    {
        /// <summary>What the proceed button does on a page.</summary>
        public enum ProceedButtonAction
        {
            Next,
            Start,
            Finish
        }

        private static AdoptWizard instance;

        private readonly Adopter adopter = new Adopter();
        private readonly List<WizardPage> pages = new List<WizardPage>();
        private readonly List<WizardPage> initializedPages = new List<WizardPage>();
        private readonly Stack<WizardPage> history = new Stack<WizardPage>();
        private List<AdoptComponent> components = new List<AdoptComponent>();
        private WizardPage currentPage;
        private ProgressPage progressPage;
        private string projectLibraryName;
        private UnitsTypeEnum lengthUnits = UnitsTypeEnum.kDefaultDisplayLengthUnits;
        private bool running, cancelRequested, keepAllFiles;

        private Panel headerPanel;
        private Label titleLabel;
        private Label descriptionLabel;
        private Panel pagePanel;
        private FlowLayoutPanel buttonPanel;
        private Button backButton;
        private Button proceedButton;
        private Button cancelButton;

        public AdoptWizard()
        {
            instance = this;
            InitializeComponent();
            pages.Add(new FileToAdoptPage());
            pages.Add(new ComponentSelectionPage());
            pages.Add(new ComponentsPage());
            pages.Add(new ReadyToStartPage());
            pages.Add(progressPage = new ProgressPage());
            adopter.AdoptFileExists += Adopter_AdoptFileExists;
        }

        /// <summary>The wizard made last.</summary>
        public static AdoptWizard Instance
        {
            get { return instance; }
        }

        public static string GetString(string name)
        {
            return Properties.Resources.ResourceManager.GetString(name);
        }

        #region Settings of the host

        public void SetTLA(AssemblyDocument tla)
        {
            adopter.TLA = tla;
        }

        public void SetActiveDocument(Document activeDocument)
        {
            ActiveDocument = activeDocument;
        }

        /// <summary>The documents in the cache files, paired by index.</summary>
        public void SetBaseDocumentMap(string[] cacheFileNames, Document[] baseDocs)
        {
            Hashtable map = new Hashtable(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < cacheFileNames.Length; i++)
                map[cacheFileNames[i]] = baseDocs[i];
            adopter.BaseDocumentMap = map;
        }

        public void SetDesignsPath(DirectoryInfo designsPath)
        {
            DesignFilesPath = designsPath;
        }

        public void SetDesignProjectRootLibrary(string designLibraryName)
        {
            projectLibraryName = designLibraryName;
        }

        public void SetDefaultAdoptedComponentsDesign(string adoptedComponentsDesign)
        {
            DefaultAdoptedComponentsDesign = adoptedComponentsDesign;
        }

        public void SetDefaultProjectRootDesign(string projectRootDesign)
        {
            DefaultProjectRootDesign = projectRootDesign;
        }

        public void SetPendingDesignEditsInDE(ICollection<Design> pendingDesigns)
        {
            List<string> names = new List<string>();
            foreach (Design design in pendingDesigns)
                names.Add(design.Name);
            PendingDesignEditsinDE = names;
        }

        public void SetDefaultLengthUnits(UnitsTypeEnum lengthUnits)
        {
            this.lengthUnits = lengthUnits;
        }

        #endregion

        /// <summary>Shows the wizard, from its first page, for the active document.</summary>
        public DialogResult Run()
        {
            InitializeWizard();
            ShowPage(pages[0]);
            return ShowDialog();
        }

        /// <summary>The rule of one host object, as the adoption writes it into a design.</summary>
        public void AdoptInventorObject(object inventorObject, ref string ruleName, ref string ruleText)
        {
            PrepareAdopter();
            ObjectAdopter objectAdopter = Adopter.CreateObjectAdopter(inventorObject);
            objectAdopter.Adopt();
            ruleName = objectAdopter.Rule;
            ruleText = objectAdopter.RuleText;
        }

        public Adopter TheAdopter
        {
            get { return adopter; }
        }

        public Document ActiveDocument { get; set; }

        /// <summary>The document that the wizard opened in a view, because it had none.</summary>
        public Document EditInPlaceDocument { get; set; }

        /// <summary>The components of the active document: the document first, then what it holds.</summary>
        public IEnumerable<AdoptComponent> ComponentList
        {
            get { return components; }
        }

        public string DefaultAdoptedComponentsDesign { get; private set; }

        public string DefaultAdoptedComponentsDesignDisplayName
        {
            get { return DisplayName(DefaultAdoptedComponentsDesign); }
        }

        public string DefaultProjectRootDesign { get; private set; }

        public string DefaultProjectRootDesignDisplayName
        {
            get { return DisplayName(DefaultProjectRootDesign); }
        }

        /// <summary>The designs of the project's root library, or null when it has none.</summary>
        public DesignsEnumerator ProjectDesigns
        {
            get
            {
                Library library = projectLibraryName == null ? null : IntentAPI.Instance.Libraries.Find(projectLibraryName);
                return library == null ? null : library.GetDesigns();
            }
        }

        public DirectoryInfo DesignFilesPath { get; private set; }

        /// <summary>The designs that have edits in the design editor that are not saved.</summary>
        public ICollection<string> PendingDesignEditsinDE { get; private set; }

        /// <summary>Whether the design editor shows the adopted designs again after the adoption.</summary>
        public bool UpdateDesignEditor { get; set; }

        /// <summary>
        /// What the pages set up: the designs folder and length units, and what each page adds.
        /// </summary>
        public AdoptInstructions Instructions
        {
            get
            {
                AdoptInstructions instructions = new AdoptInstructions();
                DirectoryInfo output = AdoptUtil.ProjectLibraryPath ?? DesignFilesPath;
                instructions.OutputDirectory = output == null ? string.Empty : output.FullName;
                instructions.LengthUnits = (LengthUnits)Enum.Parse(typeof(LengthUnits), AdoptUtil.GetIntentUnitsString(lengthUnits));
                instructions.Parts = new Schemas.AdoptInstructions.Part[0];
                instructions.Assemblies = new Schemas.AdoptInstructions.Assembly[0];
                foreach (WizardPage page in pages)
                    page.FillInstructions(instructions);
                return instructions;
            }
        }

        /// <summary>
        /// The components of the active document anew: the document, then, once each, the
        /// documents of its occurrences and the parts that its parts derive from.
        /// </summary>
        public void InitializeWizard()
        {
            components = new List<AdoptComponent>();
            if (ActiveDocument is PartDocument)
                AddComponent(((PartDocument)ActiveDocument).ComponentDefinition, null);
            else if (ActiveDocument is AssemblyDocument)
                AddComponent(((AssemblyDocument)ActiveDocument).ComponentDefinition, null);
        }

        private void AddComponent(object inventorObject, AdoptComponent parent)
        {
            AdoptComponent component = ComponentFactory.CreateComponent(inventorObject, parent);
            if (component.FileName != null && components.Exists(c => string.Equals(c.FileName, component.FileName, StringComparison.OrdinalIgnoreCase)))
                return;
            components.Add(component);
            if (inventorObject is AssemblyComponentDefinition)
            {
                foreach (ComponentOccurrence occurrence in ((AssemblyComponentDefinition)inventorObject).Occurrences)
                    AddComponent(occurrence.Definition, component);
            }
            else if (inventorObject is PartComponentDefinition)
            {
                foreach (object derived in ((PartComponentDefinition)inventorObject).ReferenceComponents.DerivedPartComponents)
                    AddComponent(derived, component);
            }
        }

        public void EnableProceedButton()
        {
            proceedButton.Enabled = true;
        }

        public void DisableProceedButton()
        {
            proceedButton.Enabled = false;
        }

        /// <summary>Whether Cancel was pressed while the adoption runs; it then stops after its step.</summary>
        internal bool CancelRequested
        {
            get { return cancelRequested; }
        }

        private string DisplayName(string designName)
        {
            DesignsEnumerator designs = ProjectDesigns;
            Design design = designs == null || designName == null ? null : designs[designName];
            return design == null ? designName : design.DisplayName;
        }

        private void ShowPage(WizardPage page)
        {
            if (currentPage != null)
            {
                currentPage.Deactivate();
                pagePanel.Controls.Remove(currentPage);
            }
            currentPage = page;
            page.Dock = DockStyle.Fill;
            pagePanel.Controls.Add(page);
            if (!initializedPages.Contains(page))
            {
                initializedPages.Add(page);
                page.Initialize();
            }
            titleLabel.Text = page.Title;
            descriptionLabel.Text = page.Description;
            page.Activate();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            switch (currentPage.ProceedButtonState)
            {
                case ProceedButtonAction.Start:
                    proceedButton.Text = GetString("Wizard_Start");
                    break;
                case ProceedButtonAction.Finish:
                    proceedButton.Text = GetString("Wizard_Finish");
                    break;
                default:
                    proceedButton.Text = GetString("Wizard_Next");
                    break;
            }
            proceedButton.Enabled = !running && currentPage.ProceedButtonEnabled;
            backButton.Enabled = !running && history.Count > 0 && currentPage != progressPage;
            cancelButton.Enabled = currentPage != progressPage || running;
        }

        private void proceedButton_Click(object sender, EventArgs e)
        {
            switch (currentPage.ProceedButtonState)
            {
                case ProceedButtonAction.Next:
                    history.Push(currentPage);
                    ShowPage(pages.Find(p => p.PageName == currentPage.NextPageName));
                    break;
                case ProceedButtonAction.Start:
                    history.Push(currentPage);
                    ShowPage(progressPage);
                    StartAdoption();
                    break;
                default:
                    DialogResult = DialogResult.OK;
                    break;
            }
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            ShowPage(history.Pop());
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (running)
                cancelRequested = true;
            else
                DialogResult = DialogResult.Cancel;
        }

        /// <summary>The adopter converts units with the host's units of measure, into the wizard's length units.</summary>
        private void PrepareAdopter()
        {
            adopter.Uom = adopter.InventorApplication.UnitsOfMeasure;
            adopter.LengthUnits = lengthUnits;
        }

        /// <summary>
        /// Runs the adoption that the pages set up; the progress page shows its status. The project
        /// library is read again, so that it holds the adopted designs.
        /// </summary>
        private void StartAdoption()
        {
            running = true;
            UpdateButtons();
            try
            {
                PrepareAdopter();
                adopter.Instructions = Instructions;
                adopter.Adopt();
                Library library = projectLibraryName == null ? null : IntentAPI.Instance.Libraries.Find(projectLibraryName);
                if (library != null)
                    library.Rescan();
            }
            catch (AdoptException ex)
            {
                progressPage.AddLine(ex.Message);
            }
            finally
            {
                running = false;
                progressPage.Finished = true;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Asks whether the adoption replaces a file that is there already; after No to All every
        /// existing file is kept without asking.
        /// </summary>
        private void Adopter_AdoptFileExists(object sender, EventArgs e)
        {
            AdoptFileExistsEventArgs args = (AdoptFileExistsEventArgs)e;
            switch (keepAllFiles ? YesToAllDialogResult.NoToAll : YesToAllDialog.Show(string.Format(GetString("OverwriteFile"), args.FileName), Properties.Resources.Caption_AdoptWizard))
            {
                case YesToAllDialogResult.Yes:
                    args.OverwriteMode = AdoptOverwriteMode.overwrite;
                    break;
                case YesToAllDialogResult.YesToAll:
                    args.OverwriteMode = AdoptOverwriteMode.overwriteAll;
                    break;
                case YesToAllDialogResult.NoToAll:
                    keepAllFiles = true;
                    args.OverwriteMode = AdoptOverwriteMode.noOverwrite;
                    break;
                default:
                    args.OverwriteMode = AdoptOverwriteMode.noOverwrite;
                    break;
            }
        }

        private void InitializeComponent()
        {
            headerPanel = new Panel();
            titleLabel = new Label();
            descriptionLabel = new Label();
            pagePanel = new Panel();
            buttonPanel = new FlowLayoutPanel();
            backButton = new Button();
            proceedButton = new Button();
            cancelButton = new Button();
            SuspendLayout();

            titleLabel.Name = "titleLabel";
            titleLabel.Font = new Font(Font, FontStyle.Bold);
            titleLabel.Location = new System.Drawing.Point(12, 10);
            titleLabel.AutoSize = true;
            descriptionLabel.Name = "descriptionLabel";
            descriptionLabel.Location = new System.Drawing.Point(24, 32);
            descriptionLabel.AutoSize = true;
            headerPanel.Name = "headerPanel";
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Height = 60;
            headerPanel.BackColor = SystemColors.Window;
            headerPanel.Controls.Add(titleLabel);
            headerPanel.Controls.Add(descriptionLabel);
            pagePanel.Name = "pagePanel";
            pagePanel.Dock = DockStyle.Fill;
            pagePanel.Padding = new Padding(12);

            backButton.Name = "backButton";
            backButton.Text = GetString("Wizard_Back");
            // Back and Cancel leave a page whose values are not valid.
            backButton.CausesValidation = false;
            backButton.Click += backButton_Click;
            proceedButton.Name = "proceedButton";
            proceedButton.Click += proceedButton_Click;
            cancelButton.Name = "cancelButton";
            cancelButton.Text = GetString("Wizard_Cancel");
            cancelButton.CausesValidation = false;
            cancelButton.Click += cancelButton_Click;
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.AutoSize = true;
            buttonPanel.Padding = new Padding(6);
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(proceedButton);
            buttonPanel.Controls.Add(backButton);

            CancelButton = cancelButton;
            ClientSize = new Size(560, 420);
            Controls.Add(pagePanel);
            Controls.Add(headerPanel);
            Controls.Add(buttonPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AdoptWizard";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = Properties.Resources.Caption_AdoptWizard;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
