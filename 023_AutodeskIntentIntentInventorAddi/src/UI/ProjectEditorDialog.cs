using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI;

namespace Autodesk.Intent.IntentInventor.Addin.UI
{
    /// <summary>
    /// Edits the Intent settings of the active project: the design files folder and the length
    /// units. OK saves them in the project's Intent configuration file, creating the folder when the
    /// user agrees. Opened as a command (not while the workspace is being initialized), it then sets
    /// the workspace up again with them.
    /// </summary>
    internal class ProjectEditorDialog : CommonModalDialog
    {
        private readonly bool initializing;
        private readonly IvProjectSettings settings = AddinConfiguration.ProjectSettings;

        private Label folderLabel;
        private TextBox folderTextBox;
        private Button browseButton;
        private CheckBox defaultFolderCheckBox;
        private Label unitsLabel;
        private ComboBox unitsComboBox;
        private ToolTip toolTip;

        internal ProjectEditorDialog(bool initializing)
        {
            this.initializing = initializing;
            InitializeComponent();
            Text = settings.IntentName;
            defaultFolderCheckBox.Checked = settings.IsDefaultDesignsPath;
            folderTextBox.Text = settings.Configuration.DesignsPath;
            foreach (LinearUnit unit in Enum.GetValues(typeof(LinearUnit)))
                if (unit != LinearUnit.None && unit != LinearUnit.Database && unit != LinearUnit.Display)
                    unitsComboBox.Items.Add(unit);
            unitsComboBox.SelectedItem = (LinearUnit)settings.Units.LinearUnits;
        }

        /// <summary>
        /// The design files folder as typed, relative to the workspace or absolute.
        /// </summary>
        private string DesignsPath
        {
            get { return defaultFolderCheckBox.Checked ? new IntentConfigurationXmlData().DesignsPath : folderTextBox.Text.Trim(); }
        }

        protected override bool OnValidateData()
        {
            if (DesignsPath.Length == 0)
                return Refuse(UIResources.ProjectEditor_NoFolder);
            string folder;
            try
            {
                folder = Path.GetFullPath(Path.Combine(settings.ProjectFileData.Workspace, DesignsPath.Replace('\\', Path.DirectorySeparatorChar)));
            }
            catch (ArgumentException)
            {
                return Refuse(string.Format(CultureInfo.CurrentCulture, UIResources.ProjectEditor_InvalidDesignsPath, DesignsPath));
            }
            if (!Directory.Exists(folder))
            {
                if (MsgBox.Show(string.Format(CultureInfo.CurrentCulture, UIResources.FormatCreateThisDirectory, folder), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return false;
                Directory.CreateDirectory(folder);
            }
            return true;
        }

        private static bool Refuse(string message)
        {
            MsgBox.Show(message, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        protected override void OnApplyChanges()
        {
            settings.Configuration.DesignsPath = DesignsPath;
            settings.Configuration.Units = new Units { LinearUnits = (Inventor.UnitsTypeEnum)unitsComboBox.SelectedItem, AngularUnits = settings.Units.AngularUnits };
            settings.Configuration.Dependents = settings.Configuration.Dependents;
            settings.Save();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult == DialogResult.OK && !initializing)
                AddinConfiguration.Update(true);
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = UIResources.BrowseToNewFileLocation;
                dialog.SelectedPath = settings.DesignsPathAbs.FullName;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    defaultFolderCheckBox.Checked = false;
                    folderTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        private void InitializeComponent()
        {
            folderLabel = new Label();
            folderTextBox = new TextBox();
            browseButton = new Button();
            defaultFolderCheckBox = new CheckBox();
            unitsLabel = new Label();
            unitsComboBox = new ComboBox();
            toolTip = new ToolTip();
            SuspendLayout();

            folderLabel.Name = "folderLabel";
            folderLabel.Text = UIResources.ProjectEditor_DesignFilesFolder;
            folderLabel.Location = new System.Drawing.Point(12, 12);
            folderLabel.Size = new Size(376, 18);
            folderTextBox.Name = "folderTextBox";
            folderTextBox.Location = new System.Drawing.Point(12, 32);
            folderTextBox.Size = new Size(346, 22);
            browseButton.Name = "browseButton";
            browseButton.Image = UIResources.Search.ToBitmap();
            browseButton.Text = "...";
            browseButton.Location = new System.Drawing.Point(362, 31);
            browseButton.Size = new Size(26, 24);
            browseButton.Click += new EventHandler(browseButton_Click);
            defaultFolderCheckBox.Name = "defaultFolderCheckBox";
            defaultFolderCheckBox.Text = UIResources.ProjectEditor_DefaultDesignFilesFolder;
            defaultFolderCheckBox.Location = new System.Drawing.Point(12, 60);
            defaultFolderCheckBox.Size = new Size(376, 22);
            defaultFolderCheckBox.CheckedChanged += delegate { folderTextBox.Enabled = browseButton.Enabled = !defaultFolderCheckBox.Checked; };
            unitsLabel.Name = "unitsLabel";
            unitsLabel.Text = UIResources.ChangeLengthUnits;
            unitsLabel.Location = new System.Drawing.Point(12, 94);
            unitsLabel.Size = new Size(120, 18);
            unitsComboBox.Name = "unitsComboBox";
            unitsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            unitsComboBox.Location = new System.Drawing.Point(136, 91);
            unitsComboBox.Size = new Size(160, 22);
            toolTip.SetToolTip(unitsComboBox, UIResources.TheLengthUnitsValueSpecifiesTheUnits);

            ClientSize = new Size(400, 170);
            Controls.Add(folderLabel);
            Controls.Add(folderTextBox);
            Controls.Add(browseButton);
            Controls.Add(defaultFolderCheckBox);
            Controls.Add(unitsLabel);
            Controls.Add(unitsComboBox);
            Name = "ProjectEditorDialog";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
