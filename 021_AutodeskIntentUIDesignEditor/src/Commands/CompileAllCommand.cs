/*
 * Recompiles every open, editable design or function editor as one undoable "Compile All" step,
 * then marks the model as changed and refreshes the editor dialog. A debug-only helper separately
 * compiles all system designs and functions from their stored source and reports failures in a
 * single message box. Compile errors in that helper are collected rather than thrown, so one bad
 * item does not stop the rest.
 */
namespace Autodesk.Intent.UI.DesignEditor.Commands
{

    #region Using Directives

    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    using ActiproSoftware.SyntaxEditor.Commands;

    using Autodesk.Intent.UI.DesignEditor.Properties;

    using UndoGroup = Autodesk.Intent.UndoGroup;

    #endregion

    /// <summary>
    /// Command that compiles all open designs and functions
    /// </summary>
    internal class CompileAllCommand : DesignEditorCommand
    {
        /// <summary>
        /// Calls to this method are dropped from builds where the DEBUG symbol is not defined.
        /// </summary>
        [Conditional("DEBUG")]
        private static void LoadAllSystemDesignsAndFunctions()
        {
            // Error text builds up across both passes and is shown once at the end.
            string errormessage = string.Empty;
            // Counts errors in the current pass, including invalid items and failed compiles.
            int cnt = 0;

            foreach (Design design in IntentAPI.Instance.GetDesigns())
            {
                if (design.IsSystem)
                {
                    // An invalid system design is reported and is not compiled.
                    if (!design.IsValid)
                    {
                        errormessage += "System design '" + design.Name + "' is not valid" + Environment.NewLine;
                        cnt++;
                    }
                    else
                    {
                        try
                        {
                            // Recompiles from the design's own current source; an IntentException
                            // is recorded and the loop moves on.
                            design.Compile(design.Source);
                        }
                        catch (IntentException ex)
                        {
                            errormessage += "Failed to compile design '" + design.Name + "': " + ex.Message + Environment.NewLine;
                            cnt++;
                        }
                    }
                    // Checked after each system design, so the pass stops once the twelfth error
                    // is counted, leaving twelve errors plus the overflow note.
                    if (cnt > 10)
                    {
                        errormessage += "Too many design errors..." + Environment.NewLine;
                        break;
                    }

                }
            }

            // Resetting gives the function pass its own limit, so design errors do not shorten it.
            cnt = 0;


            foreach (Function function in IntentAPI.Instance.GetFunctions())
            {
                if (function.IsSystem)
                {
                    if (!function.IsValid)
                    {
                        errormessage += "System function '" + function.Name + "' is not valid" + Environment.NewLine;
                        cnt++;
                    }
                    else
                    {
                        try
                        {
                            function.Compile(function.Source);
                        }
                        catch (IntentException ex)
                        {
                            errormessage += "Failed to compile function '" + function.Name + "': " + ex.Message + Environment.NewLine;
                            cnt++;
                        }
                    }
                    if (cnt > 10)
                    {
                        errormessage += "Too many function errors..." + Environment.NewLine;
                        break;
                    }

                }
            }

            // The dialog appears only if at least one error or overflow note was recorded.
            if (!string.IsNullOrEmpty(errormessage))
            {
                MessageBox.Show(DesignEditorDialog.Instance, errormessage);
            }
        }

        /// <summary>
        /// Executes the command, and recompiles all the open, editable files.
        /// </summary>
        /// <param name="context">Context of the command</param>
        public override void Execute(DesignEditorCommandContext context)
        {
            // if the argument is not valid
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            DesignEditorDialog dde = DesignEditorDialog.Instance;
            const string strUndo = "Compile All";
            // Groups every change made by the compiles under one undo entry named "Compile All".
            using (UndoGroup undo = new UndoGroup(strUndo))
            {
                // go through all the open edit forms
                foreach (EditForm editForm in dde.GetEditForms<EditForm>())
                {
                    // Read-only editors are skipped, so their error markers are left as they are.
                    if (!editForm.SyntaxEditorControl.ReadOnly)
                    {
                        // Clears old error markers so only errors from this compile remain
                        // visible.
                        editForm.SyntaxEditorControl.ClearError();

                        // get the current design and function of the editor
                        Design design = editForm.Design;
                        Function function = editForm.Function;
                        // The design is checked first, so a form that has both a design and a
                        // function is compiled as a design.
                        if (design != null)
                        {
                            // compiles the specified design element
                            CompileResult results;
                            // The compile result is not used here; errors are handled inside the
                            // compile call.
                            CompileCommand.Compile((DesignEditForm)editForm, out results);
                        }
                        else if (function != null)
                        {
                            // compiles the specified function element
                            CompileCommand.Compile((FunctionEditForm)editForm);
                        }
                    }
                }
                // Ends the undo group explicitly, after all forms are compiled and before the
                // group is disposed.
                undo.End();
            }

            // Indicate that model changed
            DesignEditorDialogInstance.UpdateModel();

            // Update
            dde.RefreshData(true);
        }
    }
}
