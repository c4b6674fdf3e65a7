using System.Collections.Generic;

namespace Autodesk.Intent.UI.DesignEditor
{
    /// <summary>
    /// Answers for the open editor: what its edit forms hold decides whether a design or function
    /// is modified or needs saving, and saving goes through the form so that it stays in step.
    /// </summary>
    public class DesignEditorController
    {
        private readonly DesignEditorDialog dialog;

        internal DesignEditorController(DesignEditorDialog dialog)
        {
            this.dialog = dialog;
        }

        private DesignEditForm FindDesignForm(string name)
        {
            foreach (DesignEditForm form in dialog.GetEditForms<DesignEditForm>())
                if (form.Design != null && IntentAPI.Instance.Utilities.EqualsName(form.Design.Name, name))
                    return form;
            return null;
        }

        private FunctionEditForm FindFunctionForm(string name)
        {
            foreach (FunctionEditForm form in dialog.GetEditForms<FunctionEditForm>())
                if (form.Function != null && IntentAPI.Instance.Utilities.EqualsName(form.Function.Name, name))
                    return form;
            return null;
        }

        /// <summary>
        /// True when the design's edit form holds text that was not compiled or saved.
        /// </summary>
        public bool DesignIsModified(string designName)
        {
            DesignEditForm form = FindDesignForm(designName);
            return form != null && form.SyntaxEditorControl.Modified;
        }

        public bool DesignNeedsSave(string designName)
        {
            DesignEditForm form = FindDesignForm(designName);
            if (form != null)
                return form.NeedsSave;
            Design design = IntentAPI.Instance.GetDesign(designName);
            return design != null && EditForm.ItemNeedsSave(design.IsModified, design.LoadPath, design.IsSystem, design.IsLocked);
        }

        public bool FunctionNeedsSave(string functionName)
        {
            FunctionEditForm form = FindFunctionForm(functionName);
            if (form != null)
                return form.NeedsSave;
            Function function = IntentAPI.Instance.GetFunction(functionName);
            return function != null && EditForm.ItemNeedsSave(function.IsModified, function.LoadPath, function.IsSystem, function.IsLocked);
        }

        public IEnumerable<Design> DesignsThatNeedSaving
        {
            get
            {
                List<Design> designs = new List<Design>();
                foreach (DesignEditForm form in dialog.GetEditForms<DesignEditForm>())
                    if (form.NeedsSave)
                        designs.Add(form.Design);
                return designs;
            }
        }

        public void SaveDesign(Design design)
        {
            DesignEditForm form = FindDesignForm(design.Name);
            if (form != null)
                form.Save();
            else
                design.Save();
        }

        public void SaveFunction(Function function)
        {
            FunctionEditForm form = FindFunctionForm(function.Name);
            if (form != null)
                form.Save();
            else
                function.Save();
        }

        public void RefreshDesignEditor(bool reloadTabs)
        {
            dialog.RefreshData(reloadTabs);
        }

        /// <summary>
        /// Closes every edit form without saving.
        /// </summary>
        public void CloseAllTabs()
        {
            foreach (EditForm form in dialog.GetEditForms<EditForm>())
                form.Close();
        }

        public void ReloadOpenDesign(Design design)
        {
            ReloadOpenDesign(design.Name);
        }

        public void ReloadOpenDesign(string designName)
        {
            DesignEditForm form = FindDesignForm(designName);
            if (form != null)
                form.Reload();
        }

        public void ReloadOpenDesigns()
        {
            foreach (DesignEditForm form in dialog.GetEditForms<DesignEditForm>())
                form.Reload();
        }
    }
}
