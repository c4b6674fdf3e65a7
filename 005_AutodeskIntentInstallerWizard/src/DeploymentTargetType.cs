/*
 * Declares four deployment target kinds, one of them NoCAD.
 */
namespace Autodesk.Intent.InstallerWizard
{
    public enum DeploymentTargetType
    {
        InventorOEM,
        AutoCAD,
        InventorProfessional,
        NoCAD,
    }
}
