using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Intent;

namespace Intent.Adoption
{
    /// <summary>The design chosen as a parent design.</summary>
    public class DesignEventArgs : EventArgs
    {
        private readonly Design design;

        public DesignEventArgs(Design design)
        {
            this.design = design;
        }

        public Design Design
        {
            get { return design; }
        }
    }

    /// <summary>
    /// The designs of the project that a component can be adopted under, each under the first of
    /// its mixins that is one of them; picking one raises DesignSelected.
    /// </summary>
    public class ParentDesignTree : UserControl
    {
        private readonly TreeView tree = new TreeView();
        private Design focusedDesign;

        public ParentDesignTree()
        {
            tree.Name = "tree";
            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.AfterSelect += (s, e) => OnDesignSelected(focusedDesign = e.Node.Tag as Design);
            Controls.Add(tree);
        }

        public event EventHandler<DesignEventArgs> DesignSelected;

        /// <summary>The design selected last, kept when the tree goes.</summary>
        public Design FocusedDesign
        {
            get { return focusedDesign; }
        }

        /// <summary>Lists the wizard's project designs again.</summary>
        public void RefreshData()
        {
            tree.BeginUpdate();
            tree.Nodes.Clear();
            DesignsEnumerator designs = AdoptWizard.Instance.ProjectDesigns;
            Dictionary<string, TreeNode> nodes = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);
            if (designs != null)
            {
                foreach (Design design in designs)
                    nodes[design.Name] = new TreeNode(design.DisplayName) { Name = design.Name, Tag = design };
                foreach (Design design in designs)
                {
                    TreeNode parent = null;
                    foreach (Design mixin in design.Mixins)
                    {
                        if (nodes.TryGetValue(mixin.Name, out parent))
                            break;
                    }
                    (parent == null ? tree.Nodes : parent.Nodes).Add(nodes[design.Name]);
                }
            }
            tree.ExpandAll();
            tree.EndUpdate();
        }

        /// <summary>Selects the design of the name, without raising DesignSelected.</summary>
        public void SetFocusedDesign(string designName)
        {
            TreeNode[] found = string.IsNullOrEmpty(designName) ? new TreeNode[0] : tree.Nodes.Find(designName, true);
            selecting = true;
            tree.SelectedNode = found.Length > 0 ? found[0] : null;
            focusedDesign = found.Length > 0 ? (Design)found[0].Tag : null;
            selecting = false;
        }

        private bool selecting;

        private void OnDesignSelected(Design design)
        {
            if (!selecting && DesignSelected != null)
                DesignSelected(this, new DesignEventArgs(design));
        }
    }
}
