using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Intent.UI.PartEditor.Interfaces;
using Autodesk.Intent.UI.PartEditor.Properties;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Autodesk.Intent.UI.PartEditor
{
    /// <summary>
    /// The standard part editor: a grid of the context part's parameters (name, formula, value)
    /// where the formulas can be edited; ApplyChanges sets the edited formulas on the part. The
    /// formula of a rule whose %%EditorType annotation names an editor of another assembly is edited
    /// with that editor, which gives a string.
    /// </summary>
    public class PartEditorControl : UserControl, IPartEditorControl
    {
        private const int NameColumn = 0, FormulaColumn = 1, ValueColumn = 2;

        private readonly DataGridView grid = new DataGridView();
        private readonly ControlConfiguration configuration = new ControlConfiguration();
        private Part contextPart;

        public PartEditorControl()
        {
            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            grid.Columns.Add("Name", "Name");
            grid.Columns.Add("Formula", Resources.Rule_FormulaTitle);
            grid.Columns.Add("Value", Resources.Rule_ValueTitle);
            grid.Columns[NameColumn].ReadOnly = true;
            grid.Columns[ValueColumn].ReadOnly = true;
            grid.CellValueChanged += OnCellValueChanged;
            grid.CellBeginEdit += OnCellBeginEdit;
            Controls.Add(grid);
            configuration.PreferredSize = new Size(420, 300);
            configuration.MinimumSize = new Size(240, 160);
            configuration.IsResizable = true;
            configuration.AllowStandardPartEditor = true;
        }

        /// <summary>
        /// Setting the part fills the grid with its parameters.
        /// </summary>
        public Part ContextPart
        {
            get { return contextPart; }
            set
            {
                contextPart = value;
                RefreshData();
            }
        }

        public object InventorInteractionEventsObject { get; set; }

        public ControlConfiguration ControlConfiguration
        {
            get { return configuration; }
        }

        public event EventHandler<UpdateButtonEventArgs> UpdateOkButton;

        public event EventHandler<UpdateButtonEventArgs> UpdateApplyButton;

        /// <summary>
        /// Reads the parameters of the context part again; edits not applied are dropped.
        /// </summary>
        public void RefreshData()
        {
            grid.CellValueChanged -= OnCellValueChanged;
            grid.Rows.Clear();
            if (contextPart != null)
            {
                foreach (Rule rule in contextPart.GetAllRules())
                {
                    if (!rule.RuleFlags.IsParameter || rule.IsHidden)
                        continue;
                    string formula = contextPart.GetRuleFormula(rule.Name);
                    int row = grid.Rows.Add(rule.Name, formula, ValueText(rule.Name));
                    // The formula as read, to tell the edited rows from the others.
                    grid.Rows[row].Tag = formula;
                    grid.Rows[row].Cells[FormulaColumn].Tag = CreateCustomEditor(rule);
                }
            }
            grid.CellValueChanged += OnCellValueChanged;
            RaiseUpdateButtons(false);
        }

        private string ValueText(string ruleName)
        {
            try
            {
                return contextPart.GetRuleValue(ruleName).ToFormula();
            }
            catch (IntentException)
            {
                return Resources.Rule_Unevaluated;
            }
        }

        /// <summary>
        /// The edited rules and their formulas.
        /// </summary>
        public IDictionary<string, object> GetRulesCurrentValues()
        {
            grid.EndEdit();
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                string formula = Convert.ToString(row.Cells[FormulaColumn].Value);
                if (formula != (string)row.Tag)
                    values[(string)row.Cells[NameColumn].Value] = formula;
            }
            return values;
        }

        public void RefreshFromRulesCurrentValues(IDictionary<string, object> modifiedRules)
        {
            RefreshData();
            foreach (DataGridViewRow row in grid.Rows)
            {
                object formula;
                if (modifiedRules.TryGetValue((string)row.Cells[NameColumn].Value, out formula))
                    row.Cells[FormulaColumn].Value = Convert.ToString(formula);
            }
        }

        /// <summary>
        /// Sets the edited formulas on the given part (the context part, or the part that takes
        /// its place); the grid then shows the new values.
        /// </summary>
        public bool ApplyChanges(Part renamedPart)
        {
            IDictionary<string, object> values = GetRulesCurrentValues();
            foreach (KeyValuePair<string, object> value in values)
                renamedPart.SetRuleFormula(value.Key, new Source((string)value.Value), false);
            contextPart = renamedPart;
            RefreshData();
            return values.Count > 0;
        }

        /// <summary>
        /// The editors that other assemblies hold, by the editor type that a rule names.
        /// </summary>
        private static readonly Dictionary<EditorType, string> CustomEditorTypeNames = new Dictionary<EditorType, string>
        {
            { EditorType.InventorEntity, "Autodesk.Intent.UI.PartEditor.InventorControls.InventorEntitySelectionControl, Autodesk.Intent.UI.PartEditor.InventorControls" }
        };

        /// <summary>
        /// The settings of the editor that the rule names, or null.
        /// </summary>
        private RepositoryItem CreateCustomEditor(Rule rule)
        {
            EditorType type;
            string typeName;
            if (!Enum.TryParse(rule.Annotations.GetValue("%%EditorType", false, string.Empty), out type) || !CustomEditorTypeNames.TryGetValue(type, out typeName))
                return null;
            Type editorType = Type.GetType(typeName);
            if (editorType == null)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.PartEditor_GetTypeFailed, typeName));
            ICustomEditor editor = (ICustomEditor)Activator.CreateInstance(editorType);
            editor.PEControl = this;
            editor.CustomEditValueChanged += OnCustomEditValueChanged;
            return editor.GetRepositoryItem();
        }

        /// <summary>
        /// A formula cell with its own editor is edited in an editor of it, laid over the cell.
        /// </summary>
        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            RepositoryItem custom = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag as RepositoryItem;
            if (custom == null)
                return;
            e.Cancel = true;
            BaseEdit editor = custom.CreateEditor();
            // The editor starts with the cell's formula; it is set before the editor knows its
            // cell, so that the cell keeps it as it is.
            editor.Text = Convert.ToString(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            editor.Tag = grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            editor.Bounds = grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            // A left editor lets go of its cell, and the keys go back to the grid.
            editor.Leave += delegate { editor.Tag = null; grid.Controls.Remove(editor); grid.Focus(); };
            grid.Controls.Add(editor);
            editor.Focus();
        }

        /// <summary>
        /// The string that an editor of a cell gives becomes the cell's formula, while the editor has its cell.
        /// </summary>
        private void OnCustomEditValueChanged(object sender, EventArgs e)
        {
            BaseEdit editor = (BaseEdit)sender;
            DataGridViewCell cell = editor.Tag as DataGridViewCell;
            if (cell != null)
                cell.Value = new Value(editor.Text).ToFormula();
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            RaiseUpdateButtons(true);
        }

        private void RaiseUpdateButtons(bool modified)
        {
            if (UpdateOkButton != null)
                UpdateOkButton(this, new UpdateButtonEventArgs(true));
            if (UpdateApplyButton != null)
                UpdateApplyButton(this, new UpdateButtonEventArgs(modified));
        }
    }
}
