using System.Collections.Generic;
using System.Windows.Forms;

namespace Intent.Adoption
{
    /// <summary>
    /// The components of the assembly to adopt, as a tree with a check box each. A component that
    /// is adopted already, or that adoption does not support, cannot be checked.
    /// </summary>
    public class ComponentSelectionPage : WizardPage
    {
        private TreeView componentTree;

        public ComponentSelectionPage()
        {
            componentTree = new TreeView();
            componentTree.Name = "componentTree";
            componentTree.Dock = DockStyle.Fill;
            componentTree.CheckBoxes = true;
            componentTree.BeforeCheck += (s, e) => e.Cancel = !initializing && !CanAdopt((AdoptComponent)e.Node.Tag);
            componentTree.AfterCheck += componentTree_AfterCheck;
            Controls.Add(componentTree);
            Name = "ComponentSelectionPage";
            NextPageName = "ComponentsPage";
            Title = AdoptWizard.GetString("ComponentSelection_Title");
            Description = AdoptWizard.GetString("ComponentSelection_Description");
        }

        internal override bool ProceedButtonEnabled
        {
            get { return HasComponentToAdopt(); }
        }

        private static bool CanAdopt(AdoptComponent component)
        {
            return !component.AlreadyAdopted && component.Type != ComponentType.Unsupported;
        }

        private static bool HasComponentToAdopt()
        {
            foreach (AdoptComponent component in AdoptWizard.Instance.ComponentList)
            {
                if (component.Adopt)
                    return true;
            }
            return false;
        }

        /// <summary>The tree is built anew each time, from the wizard's components.</summary>
        protected override void OnActivate()
        {
            initializing = true;
            componentTree.BeginUpdate();
            componentTree.Nodes.Clear();
            Dictionary<AdoptComponent, TreeNode> nodes = new Dictionary<AdoptComponent, TreeNode>();
            foreach (AdoptComponent component in AdoptWizard.Instance.ComponentList)
            {
                TreeNode node = new TreeNode(NodeText(component)) { Tag = component, Checked = component.Adopt };
                if (!CanAdopt(component))
                    node.ForeColor = System.Drawing.SystemColors.GrayText;
                nodes[component] = node;
                (component.Parent == null ? componentTree.Nodes : nodes[component.Parent].Nodes).Add(node);
            }
            componentTree.ExpandAll();
            componentTree.EndUpdate();
            initializing = false;
        }

        private static string NodeText(AdoptComponent component)
        {
            if (component.Type == ComponentType.Unsupported)
                return AdoptWizard.GetString("Component_Unsupported");
            if (component.AlreadyAdopted)
                return string.Format(AdoptWizard.GetString("Component_Adopted"), component.Name, component.DesignName);
            return component.Name;
        }

        private void componentTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (initializing)
                return;
            ((AdoptComponent)e.Node.Tag).Adopt = e.Node.Checked;
            if (HasComponentToAdopt())
                EnableProceedButton();
            else
                DisableProceedButton();
        }
    }
}
