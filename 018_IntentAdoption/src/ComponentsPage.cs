using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Intent.Adoption.CustomEditors;
using Intent.Adoption.Schemas.AdoptInstructions;

namespace Intent.Adoption
{
    /// <summary>
    /// The components to adopt, each with the name of the design that it becomes (checked as a
    /// design name while it is typed) and its parent design. It gives the instructions their parts
    /// and assemblies, and, for an assembly that is adopted, its project.
    /// </summary>
    public class ComponentsPage : WizardPage
    {
        private TableLayoutPanel componentTable;
        private Label errorLabel;
        private readonly List<DesignNameEdit> editors = new List<DesignNameEdit>();

        public ComponentsPage()
        {
            componentTable = new TableLayoutPanel();
            componentTable.Name = "componentTable";
            componentTable.Dock = DockStyle.Top;
            componentTable.AutoSize = true;
            componentTable.ColumnCount = 3;
            componentTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40));
            componentTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));
            componentTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            errorLabel = new Label();
            errorLabel.Name = "errorLabel";
            errorLabel.Dock = DockStyle.Bottom;
            errorLabel.ForeColor = Color.Red;
            Controls.Add(componentTable);
            Controls.Add(errorLabel);
            AutoScroll = true;
            Name = "ComponentsPage";
            NextPageName = "ReadyToStartPage";
            Title = AdoptWizard.GetString("Components_Title");
            Description = AdoptWizard.GetString("Components_Description");
        }

        internal override bool ProceedButtonEnabled
        {
            get { return editors.TrueForAll(e => e.HaveValidValue); }
        }

        private static IEnumerable<AdoptComponent> ComponentsToAdopt
        {
            get
            {
                foreach (AdoptComponent component in AdoptWizard.Instance.ComponentList)
                {
                    if (component.Adopt)
                        yield return component;
                }
            }
        }

        /// <summary>One row a component to adopt, below a row of headings.</summary>
        protected override void OnActivate()
        {
            componentTable.SuspendLayout();
            componentTable.Controls.Clear();
            editors.Clear();
            componentTable.RowStyles.Clear();
            componentTable.RowCount = 0;
            AddRow(Heading("Components_Component"), Heading("Components_Design"), Heading("Components_ParentDesign"));
            foreach (AdoptComponent component in ComponentsToAdopt)
            {
                DesignNameEdit editor = new DesignNameEdit();
                editor.Dock = DockStyle.Fill;
                editor.EditValue = component.DesignName;
                editor.EditValueChanged += (s, e) => OnDesignNameChanged(component, editor);
                editors.Add(editor);
                AddRow(new Label { Text = component.Name, AutoSize = true, Anchor = AnchorStyles.Left },
                       editor,
                       new Label { Text = component.ParentDesignDisplayName, AutoSize = true, Anchor = AnchorStyles.Left });
            }
            componentTable.ResumeLayout();
            errorLabel.Text = string.Empty;
        }

        private static Label Heading(string name)
        {
            Label label = new Label { Text = AdoptWizard.GetString(name), AutoSize = true };
            label.Font = new Font(label.Font, FontStyle.Bold);
            return label;
        }

        private void AddRow(params Control[] cells)
        {
            componentTable.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            for (int column = 0; column < cells.Length; column++)
                componentTable.Controls.Add(cells[column], column, componentTable.RowCount);
            componentTable.RowCount++;
        }

        /// <summary>The reason that a name is not valid is shown below; it holds the wizard on this page.</summary>
        private void OnDesignNameChanged(AdoptComponent component, DesignNameEdit editor)
        {
            component.DesignName = editor.EditValue as string;
            errorLabel.Text = editor.HaveValidValue ? string.Empty : editor.ErrorText;
            if (ProceedButtonEnabled)
                EnableProceedButton();
            else
                DisableProceedButton();
        }

        /// <summary>
        /// Parts come first; the assemblies follow their components, so that an assembly's
        /// components have their designs when it is adopted.
        /// </summary>
        internal override void FillInstructions(AdoptInstructions instructions)
        {
            List<Part> parts = new List<Part>();
            List<Schemas.AdoptInstructions.Assembly> assemblies = new List<Schemas.AdoptInstructions.Assembly>();
            foreach (AdoptComponent component in ComponentsToAdopt)
            {
                Part part = component.Type == ComponentType.Assembly ? new Schemas.AdoptInstructions.Assembly() : new Part();
                part.FileName = component.FileName;
                part.IntentDesign = component.DesignName;
                part.ParentDesign = component.ParentDesign;
                if (part is Schemas.AdoptInstructions.Assembly)
                    assemblies.Insert(0, (Schemas.AdoptInstructions.Assembly)part);
                else
                    parts.Add(part);
                if (component.Parent == null && component.Type == ComponentType.Assembly)
                {
                    instructions.Project = new Project();
                    instructions.Project.Name = component.DesignName;
                    instructions.Project.RootDesign = component.DesignName;
                    instructions.Project.FileName = component.FileName;
                }
            }
            instructions.Parts = parts.ToArray();
            instructions.Assemblies = assemblies.ToArray();
        }
    }
}
