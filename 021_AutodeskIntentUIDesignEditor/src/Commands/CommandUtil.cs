/*
 * Finds the form that hosts a syntax editor by walking up its chain of parent controls, and uses
 * that lookup to insert code snippets into a design editor or a function editor. Before inserting,
 * it checks that the document is writable and that the hosting form has a design or function
 * loaded. Only then is the named snippet fetched, given a unique default name and activated in the
 * form's editor control. The lookups return null instead of throwing when no matching ancestor
 * exists.
 */
using ActiproSoftware.SyntaxEditor.Commands;
using Autodesk.Intent.UI.DesignEditor.Templates;
using System;
using System.Windows.Forms;

namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    static class CommandUtil
    {
        // ----------------------------------------------------------------------
        private static T GetForm<T>(EditCommandContext context) where T : EditForm
        {
            // The search starts at the editor's parent, so the editor control itself is never
            // tested; the first ancestor castable to T is returned, and reaching the top of the
            // chain yields null.
            Control obj = context.SyntaxEditor.Parent;
            while (obj != null)
            {
                T form = obj as T;
                if (form != null)
                    return form;
                obj = obj.Parent;
            }
            return null;
        }

        // ----------------------------------------------------------------------
        public static EditForm GetEditForm(EditCommandContext context)
        {
            return GetForm<EditForm>(context);
        }

        // ----------------------------------------------------------------------
        public static DesignEditForm GetDesignEditForm(EditCommandContext context)
        {
            return GetForm<DesignEditForm>(context);
        }

        // ----------------------------------------------------------------------
        public static DesignEditorDialog GetDesignEditorDialog(EditCommandContext context)
        {
            var form = GetDesignEditForm(context);
            if (form == null)
                return null;

            // The dialog is expected exactly two parent levels above the design form; any other
            // type at that level gives null through the as cast.
            return form.Parent.Parent as DesignEditorDialog;
            }

        // ----------------------------------------------------------------------
		private static void InsertSnippet(EditForm form, string snippetName, string rootWord, string declarationName, Action<ActiproSoftware.SyntaxEditor.CodeSnippet> activatingAction)
        {
            var snippet = TemplateManager.GetCodeSnippet(snippetName);
            var uniqueName = IntentAPI.Instance.Utilities.UniqueName(rootWord);
            // The declaration's default becomes a name built from rootWord by the Intent
            // utilities, so the inserted snippet starts with that unique name instead of the
            // template's default.
            snippet.Declarations[declarationName].Default = uniqueName;

            // The optional callback runs after the default name is set and before activation, so
            // it can still adjust the snippet.
            if (activatingAction != null)
                activatingAction(snippet);

            form.SyntaxEditorControl.ActivateCodeSnippetBeforeEndDesign(snippet);
        }

        // ----------------------------------------------------------------------
		public static void InsertDesignSnippet(EditCommandContext context, string snippetName, string rootWord, string declarationName, Action<ActiproSoftware.SyntaxEditor.CodeSnippet> activatingAction)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            var document = context.Document;
            // A read-only document turns the call into a silent no-op.
            if (document.ReadOnly)
                return;

            var form = GetDesignEditForm(context);
            if (form == null || form.Design == null)
                return;

            InsertSnippet(form, snippetName, rootWord, declarationName, activatingAction);
        }

        // ----------------------------------------------------------------------
		public static void InsertDesignSnippet(EditCommandContext context, string snippetName, string rootWord, string declarationName)
        {
            InsertDesignSnippet(context, snippetName, rootWord, declarationName, null);
        }

        // ----------------------------------------------------------------------
		public static void InsertFunctionSnippet(EditCommandContext context, string snippetName, string rootWord, string declarationName)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            var document = context.Document;
            if (document.ReadOnly)
                return;

            // The checks match the design overload, but here the host must be a function editor
            // with a function loaded.
            var form = GetForm<FunctionEditForm>(context);
            if (form == null || form.Function == null)
                return;

            InsertSnippet(form, snippetName, rootWord, declarationName, null);
        }
    }
}
