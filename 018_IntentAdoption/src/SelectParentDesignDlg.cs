using System.Drawing;
using System.Windows.Forms;
using Autodesk.Intent;
using Autodesk.Intent.Common.UI;

namespace Intent.Adoption
{
    /// <summary>Chooses the parent design in a dialog; it opens on the design given.</summary>
    public class SelectParentDesignDlg : CommonModalDialog
    {
        private readonly ParentDesignTree designTree = new ParentDesignTree();

        public SelectParentDesignDlg(string focusedDesignName)
        {
            designTree.Name = "designTree";
            designTree.Dock = DockStyle.Fill;
            Controls.Add(designTree);
            designTree.BringToFront();
            ClientSize = new Size(320, 360);
            Name = "SelectParentDesignDlg";
            Text = AdoptWizard.GetString("SelectParentDesign_Title");
            designTree.RefreshData();
            designTree.SetFocusedDesign(focusedDesignName);
        }

        public Design FocusedDesign
        {
            get { return designTree.FocusedDesign; }
        }
    }
}
