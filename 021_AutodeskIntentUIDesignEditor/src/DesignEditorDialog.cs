using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Intent.UI.DesignEditor.Properties;

namespace Autodesk.Intent.UI.DesignEditor
{
    /// <summary>
    /// The design editor window: the design navigator on the left and one edit form (an MDI child,
    /// so that a form's Parent.Parent is this dialog) per open design or function. Only one editor
    /// is open at a time; Instance is null while none is.
    /// </summary>
    public class DesignEditorDialog : Form
    {
        private Font editorFont;

        public DesignEditorDialog()
        {
            Controller = new DesignEditorController(this);
            DesignNavigator = new DesignNavigator(this);
            DesignNavigator.Dock = DockStyle.Left;
            DesignNavigator.Width = 200;
            IsMdiContainer = true;
            Controls.Add(DesignNavigator);
            ClientSize = new Size(900, 600);
            Text = Resources.DesignEditor_Title;
            UpdatesEnabled = true;
            Instance = this;
        }

        /// <summary>
        /// The open editor, or null when no editor is open.
        /// </summary>
        public static DesignEditorDialog Instance { get; private set; }

        public DesignEditorController Controller { get; private set; }

        public DesignNavigator DesignNavigator { get; private set; }

        /// <summary>
        /// While false, RefreshData leaves the navigator as it is.
        /// </summary>
        public bool UpdatesEnabled { get; set; }

        /// <summary>
        /// The font of every edit form, open now or opened later.
        /// </summary>
        public Font EditorFont
        {
            get { return editorFont; }
            set
            {
                editorFont = value;
                foreach (EditForm form in GetEditForms<EditForm>())
                    form.SyntaxEditorControl.Font = value;
            }
        }

        public IEnumerable<T> GetEditForms<T>() where T : EditForm
        {
            List<T> forms = new List<T>();
            foreach (Form child in MdiChildren)
            {
                T form = child as T;
                if (form != null)
                    forms.Add(form);
            }
            return forms;
        }

        /// <summary>
        /// Rebuilds the navigator from the current designs and functions; with reloadTabs the
        /// unmodified edit forms also take their text from the source again.
        /// </summary>
        public void RefreshData(bool reloadTabs)
        {
            if (!UpdatesEnabled)
                return;
            DesignNavigator.Populate();
            if (reloadTabs)
            {
                foreach (EditForm form in GetEditForms<EditForm>())
                    if (!form.SyntaxEditorControl.Modified)
                        form.Reload();
            }
        }

        /// <summary>
        /// Opens (or brings forward) the edit form of a design.
        /// </summary>
        public EditForm OpenDesign(Design design)
        {
            foreach (DesignEditForm form in GetEditForms<DesignEditForm>())
                if (form.Design == design)
                    return Activate(form);
            return Activate(new DesignEditForm(design));
        }

        /// <summary>
        /// Opens the edit form of a design at a rule: Select selects the first mention of the
        /// rule's name, Create first adds the rule, from the rule snippet, when the text has none.
        /// </summary>
        public EditForm OpenDesign(Design design, Autodesk.Intent.Common.UI.DesignEditorSelectOption option, string ruleName)
        {
            EditForm form = OpenDesign(design);
            if (option == Autodesk.Intent.Common.UI.DesignEditorSelectOption.None || string.IsNullOrEmpty(ruleName))
                return form;
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(form.SyntaxEditorControl.Text,
                @"\b" + System.Text.RegularExpressions.Regex.Escape(ruleName) + @"\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (match.Success)
            {
                form.SyntaxEditorControl.Editor.SelectedView.Selection.SelectRange(match.Index, match.Length);
            }
            else if (option == Autodesk.Intent.Common.UI.DesignEditorSelectOption.Create)
            {
                ActiproSoftware.SyntaxEditor.CodeSnippet snippet = Templates.TemplateManager.GetCodeSnippet("InsertRule.snippet");
                snippet.Declarations["ruleName"].Default = ruleName;
                form.SyntaxEditorControl.ActivateCodeSnippetBeforeEndDesign(snippet);
            }
            return form;
        }

        /// <summary>
        /// Opens (or brings forward) the edit form of a function.
        /// </summary>
        public EditForm OpenFunction(Function function)
        {
            foreach (FunctionEditForm form in GetEditForms<FunctionEditForm>())
                if (form.Function == function)
                    return Activate(form);
            return Activate(new FunctionEditForm(function));
        }

        private EditForm Activate(EditForm form)
        {
            if (form.MdiParent == null)
            {
                form.MdiParent = this;
                if (editorFont != null)
                    form.SyntaxEditorControl.Font = editorFont;
                form.WindowState = FormWindowState.Maximized;
                form.Show();
            }
            form.Activate();
            return form;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            RefreshData(false);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (Instance == this)
                Instance = null;
            base.OnFormClosed(e);
        }
    }

    /// <summary>
    /// The designs and functions of the libraries; a double click opens one in the editor.
    /// </summary>
    public class DesignNavigator : TreeView
    {
        private readonly DesignEditorDialog dialog;

        internal DesignNavigator(DesignEditorDialog dialog)
        {
            this.dialog = dialog;
            NodeMouseDoubleClick += (s, e) => Open(e.Node.Tag);
        }

        internal void Populate()
        {
            BeginUpdate();
            Nodes.Clear();
            TreeNode designs = Nodes.Add("Designs");
            foreach (Design design in IntentAPI.Instance.GetDesigns())
                if (!design.IsHidden)
                    designs.Nodes.Add(design.Name).Tag = design;
            TreeNode functions = Nodes.Add("Functions");
            foreach (Function function in IntentAPI.Instance.GetFunctions())
                functions.Nodes.Add(function.Name).Tag = function;
            EndUpdate();
        }

        private void Open(object item)
        {
            if (item is Design)
                dialog.OpenDesign((Design)item);
            else if (item is Function)
                dialog.OpenFunction((Function)item);
        }

        /// <summary>
        /// Reloads a design from its file, then the editor's view of it.
        /// </summary>
        public void PerformReloadDesign(Design design)
        {
            design.Reload();
            dialog.Controller.ReloadOpenDesign(design);
            dialog.RefreshData(false);
        }
    }

    /// <summary>
    /// Tells the host that the editor changed designs the model uses, so that it updates the model.
    /// </summary>
    public static class DesignEditorDialogInstance
    {
        public static event EventHandler ModelUpdateRequested;

        public static void UpdateModel()
        {
            EventHandler handler = ModelUpdateRequested;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }
    }
}
