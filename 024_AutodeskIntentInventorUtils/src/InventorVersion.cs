namespace Autodesk.Intent.InventorUtils
{
    /// <summary>
    /// The version of the running host application.
    /// </summary>
    public static class InventorVersion
    {
        public static int Major { get { return ThisApplication.SoftwareVersion.Major; } }
        public static int Minor { get { return ThisApplication.SoftwareVersion.Minor; } }
        public static int ServicePack { get { return ThisApplication.SoftwareVersion.ServicePack; } }
    }
}
