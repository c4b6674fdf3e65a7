using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor.Commands;
using Autodesk.Intent.Common.UI.SyntaxEditor;

namespace Autodesk.Intent.UI.DesignEditor
{
    /// <summary>
    /// An edit form of the design editor: the source of one design or function in a syntax editor.
    /// </summary>
    public abstract class EditForm : Form
    {
        protected EditForm()
        {
            SyntaxEditorControl = new SyntaxEditorControl();
            SyntaxEditorControl.Dock = DockStyle.Fill;
            Controls.Add(SyntaxEditorControl);
        }

        public SyntaxEditorControl SyntaxEditorControl { get; private set; }

        public virtual Design Design { get { return null; } }

        public virtual Function Function { get { return null; } }

        /// <summary>
        /// True when the text was edited, or the item itself is modified or was never saved.
        /// </summary>
        public abstract bool NeedsSave { get; }

        /// <summary>
        /// Modified or never saved, and neither system nor locked.
        /// </summary>
        internal static bool ItemNeedsSave(bool isModified, object loadPath, bool isSystem, bool isLocked)
        {
            return (isModified || loadPath == null) && !isSystem && !isLocked;
        }

        /// <summary>
        /// Takes the text from the item's source again, dropping the edits.
        /// </summary>
        public void Reload()
        {
            SyntaxEditorControl.ClearError();
            Source source = Design != null ? Design.Source : Function.Source;
            SyntaxEditorControl.Text = source != null ? source.ToString() : string.Empty;
            SyntaxEditorControl.ReadOnly = Design != null ? Design.IsSystem || Design.IsLocked : Function.IsSystem || Function.IsLocked;
            SyntaxEditorControl.Modified = false;
            Text = Design != null ? Design.Name : Function.Name;
        }

        /// <summary>
        /// Saves the item with the form's text.
        /// </summary>
        internal abstract void Save();

        public void RaiseCommand(EditCommand command)
        {
            SyntaxEditorControl.Editor.SelectedView.RaiseEditCommand(command);
        }
    }

    public class DesignEditForm : EditForm
    {
        private readonly Design design;

        public DesignEditForm(Design design)
        {
            this.design = design;
            Reload();
        }

        public override Design Design { get { return design; } }

        public override bool NeedsSave
        {
            get { return SyntaxEditorControl.Modified || ItemNeedsSave(design.IsModified, design.LoadPath, design.IsSystem, design.IsLocked); }
        }

        internal override void Save()
        {
            design.Save(new Source(SyntaxEditorControl.Text));
            SyntaxEditorControl.Modified = false;
        }
    }

    public class FunctionEditForm : EditForm
    {
        private readonly Function function;

        public FunctionEditForm(Function function)
        {
            this.function = function;
            Reload();
        }

        public override Function Function { get { return function; } }

        public override bool NeedsSave
        {
            get { return SyntaxEditorControl.Modified || ItemNeedsSave(function.IsModified, function.LoadPath, function.IsSystem, function.IsLocked); }
        }

        internal override void Save()
        {
            function.Save(new Source(SyntaxEditorControl.Text));
            SyntaxEditorControl.Modified = false;
        }
    }
}
