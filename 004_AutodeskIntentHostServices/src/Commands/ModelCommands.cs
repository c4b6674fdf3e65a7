using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Autodesk.Intent.HostServices.Properties;
using MsgBox = Autodesk.Intent.Common.UI.MsgBox;

namespace Autodesk.Intent.HostServices.Commands
{
    /// <summary>
    /// Deletes a part: the dynamic child rule that makes it. The root part, a child that a
    /// design's rule makes and, while the host edits it, a top-level part are refused.
    /// </summary>
    public class DeleteChildCommand : SimpleCommand
    {
        private readonly Part part;
        private readonly bool inEditMode;

        public DeleteChildCommand(Part part, bool inEditMode)
        {
            this.part = part;
            this.inEditMode = inEditMode;
        }

        protected override void OnExecute()
        {
            if (part == null)
                return;
            Part root = IntentAPI.Instance.ActiveRoot;
            if (part == root)
            {
                MsgBox.Show(Resources.Error_CannotDeleteRootPart, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (inEditMode && part.Parent == root)
            {
                MsgBox.Show(Resources.CannotDeletePartInEditMode, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string name = part.RefChain.Last;
            try
            {
                Rule rule = part.Parent.GetDynamicRules().Find(name);
                if (rule == null)
                {
                    MsgBox.Show(Resources.Error_CannotDeleteDesignRuleChild, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                rule.Delete();
            }
            catch (IntentException ex)
            {
                MsgBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.Error_DeleteChildFailed, name) + "\n" + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            IntentModelUpdater.Instance.UpdateIntentModel(false, false);
        }
    }

    /// <summary>
    /// Deletes the dynamic rules of a part and of the parts below it; the dynamic child rules stay.
    /// </summary>
    public class DeleteAllDynamicRulesCommand : SimpleCommand
    {
        private readonly Part part;

        public DeleteAllDynamicRulesCommand(Part part)
        {
            this.part = part;
        }

        protected override void OnExecute()
        {
            if (part == null)
                return;
            part.DeleteDynamicRules(true, false);
            IntentModelUpdater.Instance.UpdateIntentModel(false, false);
        }
    }

    /// <summary>
    /// Writes the model below a part (the root part when none is given) to an IKM file the user
    /// picks.
    /// </summary>
    public class ExportModelCommand : SimpleCommand
    {
        private readonly Part part;

        public ExportModelCommand(Part part)
        {
            this.part = part;
        }

        protected override void OnExecute()
        {
            Part source = part ?? IntentAPI.Instance.ActiveRoot;
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = Resources.IKMFilesMask;
                dlg.Title = string.Format(CultureInfo.CurrentCulture, Resources.IKMFileExportTitle0, source.RefChain.Last);
                if (dlg.ShowDialog() == DialogResult.OK)
                    source.Export(dlg.FileName);
            }
        }
    }

    /// <summary>
    /// Reads an IKM file the user picks into a part (the root part when none is given). A file
    /// without the Intent signature, or of a version before 3, is refused.
    /// </summary>
    public class ImportModelCommand : SimpleCommand
    {
        private const string Signature = "'! Intent Language(tm) ";

        private readonly Part part;

        public ImportModelCommand(Part part)
        {
            this.part = part;
        }

        protected override void OnExecute()
        {
            Part target = part ?? IntentAPI.Instance.ActiveRoot;
            string fileName;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = Resources.IKMFilesMask;
                dlg.Title = string.Format(CultureInfo.CurrentCulture, Resources.IKMFileImportTitle0, target.RefChain.Last);
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                fileName = dlg.FileName;
            }
            string problem = CheckSignature(fileName);
            if (problem != null)
            {
                MsgBox.Show(string.Format(CultureInfo.CurrentCulture, problem, fileName), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            target.Import(fileName, string.Empty, false);
            IntentModelUpdater.Instance.UpdateIntentModel(true, false);
        }

        /// <summary>
        /// Null for a file of this version; else the format of the message that refuses it.
        /// </summary>
        internal static string CheckSignature(string fileName)
        {
            string firstLine;
            using (StreamReader reader = new StreamReader(fileName))
                firstLine = reader.ReadLine() ?? string.Empty;
            if (!firstLine.StartsWith(Signature, StringComparison.OrdinalIgnoreCase))
                return Resources.FileSignature_NotIntent;
            double version;
            if (!double.TryParse(firstLine.Substring(Signature.Length).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out version))
                return Resources.FileSignature_NotIntent;
            return version < 3 ? Resources.FileSignature_OldIntent : null;
        }
    }

    /// <summary>
    /// Opens the design editor to make a design of the given design (Create) from a part: the
    /// design of the part's parent and the name of the rule that makes the part.
    /// </summary>
    public delegate void ExecuteDesignEditorCommandHandler(Design parentDesign, string partRuleName);

    /// <summary>
    /// Converts a part into a global design rule: after the user confirms, the host's design
    /// editor is asked to create the design from the part.
    /// </summary>
    public class PromoteToDesignCommand : SimpleCommand
    {
        private readonly Part part;
        private readonly ExecuteDesignEditorCommandHandler executeDesignEditorCommand;

        public PromoteToDesignCommand(Part part, ExecuteDesignEditorCommandHandler executeDesignEditorCommand)
        {
            this.part = part;
            this.executeDesignEditorCommand = executeDesignEditorCommand;
        }

        protected override void OnExecute()
        {
            if (part == null)
                return;
            string name = part.RefChain.Last;
            string question = string.Format(CultureInfo.CurrentCulture, Resources.Confirm_ConvertToDesignRule, name);
            if (MsgBox.Show(question, Resources.Caption_ConvertToDesignRule, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            executeDesignEditorCommand(part.Parent.Design, name);
        }
    }

    /// <summary>
    /// Opens the design editor at a design: with Select the named rule is selected, with Create it
    /// is added first when the design has no rule of that name.
    /// </summary>
    public class DesignEditorCommand : SimpleCommand
    {
        private readonly Design design;
        private readonly Autodesk.Intent.Common.UI.DesignEditorSelectOption selectOption;
        private readonly string ruleName;

        public DesignEditorCommand(Design design, Autodesk.Intent.Common.UI.DesignEditorSelectOption selectOption, string ruleName)
        {
            this.design = design;
            this.selectOption = selectOption;
            this.ruleName = ruleName;
        }

        protected override void OnExecute()
        {
            Autodesk.Intent.UI.DesignEditor.DesignEditorDialog editor = Autodesk.Intent.UI.DesignEditor.DesignEditorDialog.Instance ?? new Autodesk.Intent.UI.DesignEditor.DesignEditorDialog();
            editor.Show();
            editor.OpenDesign(design, selectOption, ruleName);
        }
    }
}
