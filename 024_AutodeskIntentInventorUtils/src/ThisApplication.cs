using System;

namespace Autodesk.Intent.InventorUtils
{
    /// <summary>
    /// Interface to Inventor application singleton object.
    /// This class is useful only for quick-and-dirty code. It supposes that Intent is added-in to Inventor, so that
    /// ThisApplication.IsInventor == true.
    /// </summary>
    /// <example>
    /// Old code - it doesn't work for the in-process Inventor server:
    /// ApplicationAddIns addins = Autodesk.Intent.ThisApplication.Application.ApplicationAddIns;
    /// New code - it works for both e.g. Intent-IL and the InventorServer.exe:
    /// ApplicationAddIns addins = Autodesk.Intent.InventorUtils.ThisApplication.ApplicationAddIns;
    /// </example>
    public static class ThisApplication
    {
        /// <summary>
        /// When a headless server is present no dialog can be shown, so the out parameter is set to
        /// null and callers must check for it before use.
        /// </summary>
        public static void CreateFileDialog(out Inventor.FileDialog FileDialog)
        {
            if (Server != null)
            {
                FileDialog = null;
                return;
            }
            Inventor.CreateFileDialog(out FileDialog);
        }
        /// <summary>
        /// Every forwarding property below picks the server first whenever one is set, even if a
        /// desktop application is also initialized.
        /// </summary>
        public static Inventor.SoftwareVersion SoftwareVersion { get { return IsServer ? Server.SoftwareVersion : Inventor.SoftwareVersion; } }
        /// <summary>
        /// Zero is returned under the server because it has no main window; a caller must not treat
        /// it as a valid window handle.
        /// </summary>
        public static IntPtr MainFrameHWND { get { return IsServer ? new IntPtr(0) : new IntPtr(Inventor.MainFrameHWND); } }
        /// <remarks>Usually this is Inventor.exe, but it could be something else.</remarks>
        public static string InstallPath { get { return IsServer ? Server.InstallPath : Inventor.InstallPath; } }
        /// <summary>
        /// Properties that only make sense with a user interface return null under the server, so
        /// callers must handle null.
        /// </summary>
        public static object ActiveEditObject { get { return IsServer ? null : Inventor.ActiveEditObject; } }
        public static Inventor.CommandManager CommandManager { get { return IsServer ? null : Inventor.CommandManager; } }
        public static string StatusBarText
        {
            // Under the server the text reads as empty and writes are silently dropped.
            get { return IsServer ? string.Empty : Inventor.StatusBarText; }
            set { if (!IsServer) Inventor.StatusBarText = value; }
        }
        public static Inventor.DesignProjectManager DesignProjectManager { get { return IsServer ? Server.DesignProjectManager : Inventor.DesignProjectManager; } }
        public static Inventor.ColorScheme ActiveColorScheme { get { return IsServer ? null : Inventor.ActiveColorScheme; } }
        /// <remarks>Usually all other apps accessing Inventor.exe will share the same TransientGeometry</remarks>
        public static Inventor.TransientGeometry TransientGeometry { get { return IsServer ? Server.TransientGeometry : Inventor.TransientGeometry; } }
        /// <remarks>Usually all other apps accessing Inventor.exe will share the same TransientObjects</remarks>
        public static Inventor.TransientObjects TransientObjects { get { return IsServer ? Server.TransientObjects : Inventor.TransientObjects; } }
        public static Inventor.ObjectsEnumeratorByVariant Preferences { get { return IsServer ? Server.Preferences : Inventor.Preferences; } }
        public static Inventor.FileLocations FileLocations { get { return IsServer ? Server.FileLocations : Inventor.FileLocations; } }
        public static Inventor.FileManager FileManager { get { return IsServer ? Server.FileManager : Inventor.FileManager; } }
        public static Inventor.FileOptions FileOptions { get { return IsServer ? Server.FileOptions : Inventor.FileOptions; } }
        public static Inventor.DrawingOptions DrawingOptions { get { return IsServer ? Server.DrawingOptions : Inventor.DrawingOptions; } }
        public static Inventor.AssemblyOptions AssemblyOptions { get { return IsServer ? Server.AssemblyOptions : Inventor.AssemblyOptions; } }
        public static Inventor.GeneralOptions GeneralOptions { get { return IsServer ? Server.GeneralOptions : Inventor.GeneralOptions; } }
        public static Inventor.ApplicationAddIns ApplicationAddIns { get { return IsServer ? Server.ApplicationAddIns : Inventor.ApplicationAddIns; } }
        public static Inventor.ChangeManager ChangeManager { get { return IsServer ? Server.ChangeManager : Inventor.ChangeManager; } }
        public static Inventor.TransactionManager TransactionManager { get { return IsServer ? Server.TransactionManager : Inventor.TransactionManager; } }
        public static Inventor.Documents Documents { get { return IsServer ? Server.Documents : Inventor.Documents; } }
        public static Inventor._Document ActiveDocument { get { return IsServer ? null : Inventor.ActiveDocument; } }
        public static Inventor.View ActiveView { get { return IsServer ? null : Inventor.ActiveView; } }
        public static Inventor.UnitsOfMeasure UnitsOfMeasure { get { return IsServer ? Server.UnitsOfMeasure : Inventor.UnitsOfMeasure; } }
        public static Inventor.iFeatureOptions iFeatureOptions { get { return IsServer ? Server.iFeatureOptions : Inventor.iFeatureOptions; } }
        public static Inventor.DisplayOptions DisplayOptions { get { return IsServer ? Server.DisplayOptions : Inventor.DisplayOptions; } }
        /// <remarks>This property returns <c>null</c> within the InventorServer.exe.</remarks>
        public static Inventor.UserInterfaceManager UserInterfaceManager { get { return IsServer ? null : Inventor.UserInterfaceManager; } }
        public static int Locale { get { return IsServer ? Server.Locale : Inventor.Locale; } }
        public static bool SilentOperation
        {
            // The server always reports silent operation, and setting it there has no effect.
            get { return IsServer ? true : Inventor.SilentOperation; }
            set { if (!IsServer) Inventor.SilentOperation = value; }
        }
        public static Inventor.TransientBRep TransientBRep { get { return IsServer ? Server.TransientBRep : Inventor.TransientBRep; } }
        /// <remarks>This property does not apply to the InventorServer.</remarks>
        public static bool MRUEnabled
        {
            // Under the server this always reads false and writes are ignored.
            get { return IsServer ? false : Inventor.MRUEnabled; }
            set { if (!IsServer) Inventor.MRUEnabled = value; }
        }
   

        /// <summary>
        /// Named the same as the Inventor namespace, so code in this class needs the global::
        /// prefix to reach that namespace's types.
        /// </summary>
        private static Inventor.Application Inventor { get { return InventorGlobals.Application; } }
        /// <summary>
        /// Inventor Application object.
        /// Should not normally be accessed in the Inventor.exe environment since it can become out-of-sync with the current document.
        /// </summary>
        public static Inventor.Application Application { get { return Inventor; } }
        /// <summary>
        /// Inventor application object (in case we are running in the InventorServer standalone context).
        /// </summary>
        public static Inventor.InventorServer Server { get { return InventorGlobals.Server; } }
        /// <summary>
        /// True if Inventor.Application is not null.
        /// </summary>
        public static bool IsInventor { get { return InventorGlobals.Application != null; } }
        /// <summary>
        /// True if InventorGlobals.Server is not null.
        /// </summary>
        public static bool IsServer { get { return InventorGlobals.Server != null; } }
        /// <summary>
        /// True if current Inventor application is OEM edition
        /// </summary>
        public static bool IsInventorOEM
        {
            // Reads the desktop application directly, so under the server alone this is false.
            get
            {
                if (Application == null)
                    return false;

                return Application.SoftwareVersion.ProductEdition == global::Inventor.ProductEditionEnum.kInventorOEMProductEdition;
            }
        }

        /// <summary>
        /// Both overloads hand over to the shared globals, which back every property of this class.
        /// </summary>
        public static void Initialize(Inventor.Application app)
        {
            InventorGlobals.Initialize(app);
        }

        public static void Initialize(Inventor.InventorServer app)
        {
            InventorGlobals.Initialize(app);
        }

        /// <summary>
        /// After this call the globals are released and the forwarding properties must not be used
        /// until Initialize runs again.
        /// </summary>
        public static void Deinitialize()
        {
            InventorGlobals.ReleaseInventor();
        }
    }
}
