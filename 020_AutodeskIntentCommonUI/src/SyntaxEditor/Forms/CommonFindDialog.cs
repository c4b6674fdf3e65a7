using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.Common.UI.SyntaxEditor.Controls;
using Resources = ActiproSoftware.Products.SyntaxEditor.AssemblyInfo;

namespace Autodesk.Intent.Common.UI.SyntaxEditor.Forms
{
    /// <summary>
    /// The dialog box used for find functionality.
    /// </summary>
    public partial class CommonFindDialog : CommonForm
    {
        internal ActiproSoftware.SyntaxEditor.FindReplaceOptions m_options = null;
        internal ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor = null;
        private string m_dlgTitle = string.Empty;
        private Autodesk.Intent.Utils.PersistWindowState pws;

        /// <summary>
        /// Initializes a new CommonFindDialog class.
        /// </summary>
        public CommonFindDialog()
        {
            InitializeComponent();
            m_dlgTitle = Autodesk.Intent.Common.UI.Properties.Resources.FindDialogs_Title;
            InitFormOptions();
        }


        /// <summary>
        /// Initializes a new CommonFindDialog class.
        /// </summary>
        protected CommonFindDialog(ActiproSoftware.SyntaxEditor.FindReplaceOptions options): this(null, options) { }

        /// <summary>
        /// Initializes a new CommonFindDialog class.
        /// </summary>
        protected CommonFindDialog(ActiproSoftware.SyntaxEditor.SyntaxEditor syntaxEditor, ActiproSoftware.SyntaxEditor.FindReplaceOptions options)
        {
            m_dlgTitle = Autodesk.Intent.Common.UI.Properties.Resources.FindDialogs_Title;

            // Options are required here. The find and status code uses m_options without null
            // checks.
            if (options == null)
                throw new ArgumentNullException("options");

            this.syntaxEditor = syntaxEditor;
            m_options = options;

            InitializeComponent();

            // Created after InitializeComponent so it works on a built form. Only the location is
            // persisted, because the FixedDialog border keeps the size fixed.
            pws = new Autodesk.Intent.Utils.PersistWindowState(this);
            pws.LocationOnly = true;

            InitFormOptions();
        }

        static void InitFormOptions()
        {
        }

        /// <summary>
        /// Called from CommonForm.OnLoad. Both edit boxes get the form font explicitly, so they
        /// match the common font too.
        /// </summary>
        protected override void UpdateFont()
        {
            base.UpdateFont();
            findTextBox.Font = replaceTextBox.Font = this.Font;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Base first applies font and owner and raises Load. Only then are the controls filled
            // from the options.
            base.OnLoad(e);

            UpdateUIFromFindReplaceOptions();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // On every activation the previous find text is selected, so typing replaces it.
            findTextBox.SelectAll();
            findTextBox.Focus();
        }

        /// <summary>
        /// Closing never disposes the dialog. It is cancelled and hidden, so the same instance,
        /// with its options and typed text, can be shown again.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Listeners get a Clear status so they can drop any find state they show.
            OnStatusChanged(ActiproSoftware.SyntaxEditor.FindReplaceStatusChangeType.Clear);
            e.Cancel = true;

            // The owner is activated before hiding, so focus goes back to it rather than to some
            // other window.
            if (this.Owner != null)
                Owner.Activate();
            this.Hide();
        }

        /// <summary>
        /// Gets or sets whether the replace with controls should be shown.
        /// </summary>
        protected bool ShowReplaceWith
        {
            get
            {
                return replaceWithLabel.Visible;
            }
            set
            {
                replaceWithLabel.Visible = replaceTextBox.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the find in controls should be shown.
        /// </summary>
        protected bool ShowFindIn
        {
            get
            {
                return findInLabel.Visible;
            }
            set
            {
                findInLabel.Visible = findInComboBox.Visible = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the replace buttons should be shown.
        /// </summary>
        protected bool ShowReplaceButtons
        {
            get
            {
                return replaceButton.Visible;
            }

            set
            {
                replaceButton.Visible = replaceAllButton.Visible = value;
            }
        }


        /// <summary>
        /// Gets the dialog title.
        /// </summary>
        protected string DialogTitle
        {
            get
            {
                return this.m_dlgTitle;
            }
        }

        /// <summary>
        /// Gets or sets the options that define how find and replace is performed.
        /// </summary>
        public ActiproSoftware.SyntaxEditor.FindReplaceOptions Options
        {
            get
            {
                return m_options;
            }

            set
            {
                // A null value is rejected. A valid value refreshes the controls at once.
                if (value == null)
                    throw new ArgumentNullException("Options");
                m_options = value;
                UpdateUIFromFindReplaceOptions();
            }
        }

        /// <summary>
        /// Updates the FindReplaceOptions object from the form controls.
        /// </summary>
        protected void UpdateFindReplaceOptionsFromUI()
        {
            OnUpdateFindReplaceOptionsFromUI(m_options);
        }

        /// <summary>
        /// Updates the form controls from the FindReplaceOptions object.
        /// </summary>
        protected void UpdateUIFromFindReplaceOptions()
        {

            // The designer hosts the form without options, so the controls are not touched there.
            if (this.DesignMode) return;

            OnUpdateUIFromFindReplaceOptions(m_options);
        }

        /// <summary>
        /// Updates the FindReplaceOptions object through inheritance.
        /// </summary>
        /// <param name="options">The FindReplaceOptions object to update.</param>
        protected virtual void OnUpdateFindReplaceOptionsFromUI(ActiproSoftware.SyntaxEditor.FindReplaceOptions options)
        {
            // The typed text is copied into the options before each search, so Find always uses
            // what is on screen.
            options.FindText = findTextBox.Text;

            findReplaceOptions1.UpdateFindReplaceOptionsFromUI(options);
        }

        /// <summary>
        /// Updates the form controls through inheritance.
        /// </summary>
        /// <param name="options">The FindReplaceOptions object to use to update the controls.</param>
        protected virtual void OnUpdateUIFromFindReplaceOptions(ActiproSoftware.SyntaxEditor.FindReplaceOptions options)
        {
            findTextBox.Text = options.FindText;

            findReplaceOptions1.UpdateUIFromFindReplaceOptions(options);
        }

        /// <summary>
        /// A handler for the Find button click.
        /// </summary>
        protected virtual void OnFindButtonClick()
        {
            // The options are updated even without an editor, so they keep the user's settings.
            UpdateFindReplaceOptionsFromUI();

            // Without an editor nothing is searched and no status is raised.
            if (this.syntaxEditor == null)
                return;

            OnStatusChanged(ActiproSoftware.SyntaxEditor.FindReplaceStatusChangeType.FindStarting);

            ActiproSoftware.SyntaxEditor.FindReplaceResultSet results = null;
            try
            {
                results = syntaxEditor.SelectedView.FindReplace.Find(this.m_options);
            }
            catch (Exception ex)
            {
                // Any exception from Find ends this search. Its message is shown after the
                // localized error text, and no further status is raised.
                MessageBox.Show(
                this,
                Resources.Instance.Resources.GetString("FindReplaceForm_Error_Message", Autodesk.Intent.Common.UI.Properties.Resources.Culture) + "\r\n" + ex.Message,
                DialogTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            // The search wrapped past the document end. StartOver is raised, but the result is
            // still checked below.
            if (results.PastDocumentEnd)
                OnStatusChanged(ActiproSoftware.SyntaxEditor.FindReplaceStatusChangeType.StartOver);

            // This return means at most one message box is shown per search. The not-found check
            // is skipped once the search has come back to its start.
            if (results.PastSearchStartOffset)
            {
                MessageBox.Show(
                    this,
                    Resources.Instance.Resources.GetString("FindReplaceForm_PastSearchStartOffset_Message", Autodesk.Intent.Common.UI.Properties.Resources.Culture),
                    DialogTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (results.Count == 0)
            {
                MessageBox.Show(
                    this,
                    Resources.Instance.Resources.GetString("FindReplaceForm_NotFound_Message", Autodesk.Intent.Common.UI.Properties.Resources.Culture),
                    DialogTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// A handler for the Replace button click.
        /// </summary>
        protected virtual void OnReplaceButtonClick()       {}

        /// <summary>
        /// A handler for the Replace All button click.
        /// </summary>
        protected virtual void OnReplaceAllButtonClick()    {}
 
        /// <summary>
        /// Occurs when there is a status change.
        /// </summary>
        [Description("Occurs when there is a status change."), Category("Action")]
        public event ActiproSoftware.SyntaxEditor.FindReplaceStatusChangeEventHandler StatusChanged;

        /// <summary>
        /// Occurs when the find text is changed.
        /// </summary>
        protected event EventHandler FindTextChanged;

        /// <summary>
        /// Raises the FindTextChanged event.
        /// </summary>
        protected virtual void OnFindTextChanged(EventArgs e)
        {
            if (FindTextChanged != null)
                FindTextChanged(this, e);
        }

        private void findTextBox_TextChanged(object sender, EventArgs e)
        {
            // Find is possible only with non-empty text. This handler is wired to
            // EditValueChanged.
            findButton.Enabled = findTextBox.Text.Length > 0;
            OnFindTextChanged(EventArgs.Empty);
        }

        private void findButton_Click(object sender, EventArgs e)
        {
            OnFindButtonClick();
        }

        private void replaceButton_Click(object sender, EventArgs e)
        {
            OnReplaceButtonClick();
        }

        private void replaceAllButton_Click(object sender, EventArgs e)
        {
            OnReplaceAllButtonClick();
        }

        /// <summary>
        /// Raises the StatusChanged event.
        /// </summary>
        protected virtual void OnStatusChanged(ActiproSoftware.SyntaxEditor.FindReplaceStatusChangeType changeType)
        {
            // Every status event carries the dialog's current options object, not a copy made
            // here.
            if (this.StatusChanged != null)
                this.StatusChanged(this, new ActiproSoftware.SyntaxEditor.FindReplaceStatusChangeEventArgs(changeType, this.m_options));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
