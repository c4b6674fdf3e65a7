/*
 * Declares the wizard contract. Setters pass in the TLA assembly document, the active document,
 * base documents paired with cache file names, paths, default design names, pending designs and
 * length units, and Run returns a WinForms DialogResult.
 */
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Intent;

using Inv = Inventor;

namespace Intent.Adoption {
  public interface IAdoptWizard {
    void SetTLA(Inv.AssemblyDocument tla);
    void SetActiveDocument(Inv.Document activeDocument);
    void SetBaseDocumentMap(string[] cacheFileNames, Inv.Document[] baseDocs);
    DialogResult Run();
    /// <summary>
    /// Both rule strings are passed by ref, so the implementation can read and replace them.
    /// </summary>
    void AdoptInventorObject(object inventorObject, ref string ruleName, ref string ruleText);
    void SetDesignsPath(DirectoryInfo designsPath);
    void SetDesignProjectRootLibrary(string designLibraryName);
    void SetDefaultAdoptedComponentsDesign(string adoptedComponentsDesign);
    void SetDefaultProjectRootDesign(string projectRootDesign);
    void SetPendingDesignEditsInDE(ICollection<Design> pendingDesigns);
    void SetDefaultLengthUnits(Inv.UnitsTypeEnum lengthUnits);
  }
}
