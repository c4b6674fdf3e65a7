using System;
using ActiproSoftware.SyntaxEditor.Commands;

namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    /// <summary>
    /// A command of the design editor; it runs with the editor's own command context.
    /// </summary>
    internal abstract class DesignEditorCommand : EditCommand
    {
        public override void Execute(EditCommandContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");
            Execute(new DesignEditorCommandContext(context));
        }

        public abstract void Execute(DesignEditorCommandContext context);
    }

    /// <summary>
    /// Compiles the text of the edit form the command runs in; errors are marked in its editor.
    /// </summary>
    internal class CompileCommand : DesignEditorCommand
    {
        public override void Execute(DesignEditorCommandContext context)
        {
            EditForm form = CommandUtil.GetEditForm(context);
            if (form == null || form.SyntaxEditorControl.ReadOnly)
                return;
            form.SyntaxEditorControl.ClearError();
            CompileResult result;
            if (form.Design != null)
                Compile((DesignEditForm)form, out result);
            else if (form.Function != null)
                Compile((FunctionEditForm)form);
            DesignEditorDialogInstance.UpdateModel();
        }

        /// <summary>
        /// Compiles a design form's text; false (and a default result) when an error was marked.
        /// </summary>
        internal static bool Compile(DesignEditForm form, out CompileResult result)
        {
            result = default(CompileResult);
            try
            {
                result = form.Design.Compile(new Source(form.SyntaxEditorControl.Text));
                form.SyntaxEditorControl.Modified = false;
                return true;
            }
            catch (IntentException ex)
            {
                if (!ExceptionHandlers.HandleException(ex, form.SyntaxEditorControl))
                    throw;
                return false;
            }
        }

        internal static bool Compile(FunctionEditForm form)
        {
            try
            {
                form.Function.Compile(new Source(form.SyntaxEditorControl.Text));
                form.SyntaxEditorControl.Modified = false;
                return true;
            }
            catch (IntentException ex)
            {
                if (!ExceptionHandlers.HandleException(ex, form.SyntaxEditorControl))
                    throw;
                return false;
            }
        }
    }

    /// <summary>
    /// Saves a design with the text of the edit form the command runs in; Completed tells whether
    /// the save went through.
    /// </summary>
    internal class SaveCommand : EditCommand
    {
        private readonly Design design;

        public SaveCommand(Design design)
        {
            this.design = design;
        }

        public bool Completed { get; private set; }

        public override void Execute(EditCommandContext context)
        {
            DesignEditForm form = CommandUtil.GetDesignEditForm(context);
            try
            {
                if (form != null && form.Design == design)
                    form.Save();
                else
                    design.Save();
                Completed = true;
            }
            catch (IntentException ex)
            {
                if (form == null || !ExceptionHandlers.HandleException(ex, form.SyntaxEditorControl))
                    throw;
            }
        }
    }

    /// <summary>
    /// Opens a function in the design editor.
    /// </summary>
    internal class ActivateCommand : EditCommand
    {
        private readonly Function function;

        public ActivateCommand(Function function)
        {
            this.function = function;
        }

        public override void Execute(EditCommandContext context)
        {
            if (DesignEditorDialog.Instance != null)
                DesignEditorDialog.Instance.OpenFunction(function);
        }
    }
}
