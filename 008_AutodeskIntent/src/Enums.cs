namespace Autodesk.Intent
{
    /// <summary>
    /// Kind of an <see cref="IntentException"/>. The value is the base of the exception's
    /// ErrorCode, which adds the category-specific code to it: kernel error 2 is 2002, evaluator
    /// error 78 is 20078.
    /// </summary>
    public enum ExceptionCategory
    {
        Undefined = 0,
        General = 1000,
        Kernel = 2000,
        Compiler = 3000,
        Conversion = 4000,
        API = 5000,
        HostingCategory = 6000,
        Miscellaneous = 9000,
        Evaluator = 20000
    }

    /// <summary>
    /// Folders that <see cref="Settings.GetFolderPath"/> resolves.
    /// </summary>
    public enum FolderType
    {
        Root,
        Bin,
        Library,
        Icons,
        Help,
        AppData,
        AppTemp,
        CommonAppData,
        SharedDocuments,
        /// <summary>Where trace and other log files are written.</summary>
        installLog,
        SystemIcons = Icons,
        HelpFolder = Help
    }

    /// <summary>
    /// The security MasterSwitch of the configuration file, parsed by name.
    /// </summary>
    public enum SecuritySwitchState
    {
        AllowAll
    }
}
