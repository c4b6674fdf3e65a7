/*
 * Settings reads IntentConfig.xml once, on first use, and caches it, exposing its settings,
 * library specs and security switches. SetProductId fixes the product id, takes the install and
 * bin folders from that config, and creates the current-user registry keys. The config is read
 * with whatever id is set at that first use, so SetProductId must run before any other member that
 * touches the config. GetFolderPath turns folder kinds into paths built from those folders, the
 * environment and the registry.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Globalization;
using System.Diagnostics;
using System.Security;
using System.Security.Permissions;
using System.IO;
using System.Reflection;
using Autodesk.Intent.Common;
using Autodesk.Intent.Utils;

namespace Autodesk.Intent
{
    /// <summary>
    /// Specification for a Library.
    /// Includes Library name, library type.
    /// </summary>
    public class LibrarySpec
    {
        /// <summary>
        /// Name as is used in the registry.
        /// ComponentUser, etc.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// User presentable name.
        /// Component User, etc.
        /// </summary>
        public string PrettyName { get; internal set; }

        /// <summary>
        /// Standard, Dynamic, HTML or Hybrid
        /// </summary>
        public string LibraryType { get; internal set; }

        /// <summary>
        /// True if the library is locked.
        /// </summary>
        public bool IsLocked { get; internal set; }

        /// <summary>
        /// True if provided by Autodesk.
        /// </summary>
        public bool IsSystem { get; internal set; }

        /// <summary>
        /// Arguments can be a path or a URL.
        /// </summary>
        public string Args { get; internal set; }

        /// <summary>
        /// Help ID used for providing context sensitive help in the Part Builder
        /// </summary>
        public string HelpId { get; internal set; }
        /// <summary>
        /// Filled from the library's resource assembly entry in the config by GetLibrarySpec.
        /// </summary>
        public string ResourceAssembly { get; internal set; }
        /// <summary>
        /// Filled from the library's resource collection entry in the same way.
        /// </summary>
        public string ResourceCollection { get; internal set; }
    }
    /// <summary>
    /// Intent Studio settings manager.
    /// The settings are initially loaded from the IntentConfig.xml file for default values.
    /// The current values are written to the Intent Studio registry.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Subkey name that SetProductId opens under R5 for settings shared across products.
        /// </summary>
        public const string CommonRegRoot = "Intent Common Files";
        public const string AllVersionsReg = "All Versions";
        public const string LibrariesReg = "Libraries";

        /// <summary>
        /// Cache for the parsed config; the property below fills it on first access and never
        /// reloads it.
        /// </summary>
        private static IntentConfigXML _IntentConfigXML;
        static IntentConfigXML IntentConfigXML
        {
            get
            {
                if (_IntentConfigXML == null)
                    _IntentConfigXML = ReadIntentConfig();
                return _IntentConfigXML;
            }
        }
        /// <summary>
        /// Set only by SetProductId. It is also passed to the config reader, so its value at the
        /// first config read matters.
        /// </summary>
        private static string _ProductId;

        /// <summary>
        /// Returns the setting's text from IntentConfig.xml, or null where it has no such setting.
        /// </summary>
        public static string GetSetting(string settingName)
        {
            return IntentConfigXML.GetSetting(settingName);
        }

        public static string GetSetting(string settingName, string defaultValue)
        {
            // The one-argument GetSetting returns null for a setting that IntentConfig.xml lacks,
            // and then the default applies; an empty string comes back as is.
            string value = GetSetting(settingName);
            if (value == null)
                value = defaultValue;
            return value;
        }

        /// <summary>
        /// Null or empty text leaves the default; anything else goes through ConvertToBoolean.
        /// </summary>
        public static bool GetSetting(string settingName, bool defaultValue)
        {
            bool value = defaultValue;
            string valueStr = GetSetting(settingName);
            if (!string.IsNullOrEmpty(valueStr))
            {
                value = IntentConfigXML.ConvertToBoolean(valueStr);
            }
            return value;
        }
        /// <summary>
        /// Passes the directory of the executing assembly's file and the current product id to the
        /// config reader.
        /// </summary>
        private static IntentConfigXML ReadIntentConfig()
        {
            Assembly curAssembly = Assembly.GetExecutingAssembly();
            string assemblyLocation = curAssembly.Location;
            FileInfo asmFileInfo = new FileInfo(assemblyLocation);
            return new IntentConfigXML(asmFileInfo.DirectoryName, _ProductId);
        }

        /// <summary>
        /// Returns all lib elements defined in IntentConfig.xml
        /// </summary>
        static public string[] GetDefinedLibraries()
        {
            return IntentConfigXML.Libraries;
        }

        /// <summary>
        /// Both security members read straight from the cached config each time.
        /// </summary>
        public static SecuritySwitchState SecuritySwitchState
        {
            get
            {
                return IntentConfigXML.SecuritySwitch;
            }
        }

        public static bool SecurityOnetimeOverrides
        {
            get
            {
                return IntentConfigXML.SecurityOnetimeOverrides;
            }
        }

        public static bool IsDllSecure(string dllName)
        {
            return IntentConfigXML.IsDllSecure(dllName);
        }

        /// <summary>
        /// Builds a fresh LibrarySpec on each call, querying the config once per property; Args
        /// gets the library's path value.
        /// </summary>
        public static LibrarySpec GetLibrarySpec(string libraryName)
        {
            return new LibrarySpec()
            {
                Name = libraryName,
                PrettyName = IntentConfigXML.LibraryPrettyName(libraryName),
                LibraryType = IntentConfigXML.LibraryType(libraryName),
                IsLocked = IntentConfigXML.LibraryLocked(libraryName),
                IsSystem = IntentConfigXML.LibraryAdskProvided(libraryName),
                Args = IntentConfigXML.LibraryPath(libraryName),
                HelpId = IntentConfigXML.LibraryHelpID(libraryName),
                ResourceAssembly = IntentConfigXML.LibraryResourceAssembly(libraryName),
                ResourceCollection = IntentConfigXML.LibraryResourceCollection(libraryName)
            };
        }

        /// <summary>
        /// Calling again with the current id does nothing. Otherwise the id is stored before the
        /// config is touched. The root and bin folders are then taken from the config, and the
        /// registry keys are created or opened under HKEY_CURRENT_USER.
        /// </summary>
        public static void SetProductId(string id)
        {
            if (ProductId == id)
                return;

            _ProductId = id;
            _ProductRootDirectory = IntentConfigXML.InstallDir;
            _ProductBinDirectory = IntentConfigXML.BinDir;

            // The root key must exist first, because SetupSubKey creates the product and common
            // keys beneath it.
            SetupRootKeys();
            _ProductCurrentUserRegistryKey = SetupSubKey(ProductId);
            _CommonCurrentUserRegistryKey = SetupSubKey(CommonRegRoot);

            // Window-state persistence uses the full name of the common key as its registry base.
            Autodesk.Intent.Utils.PersistWindowState.RegistryBasePath = _CommonCurrentUserRegistryKey.Name;
        }

        public static string ProductId
        {
            get { return _ProductId; }
        }

        /// <summary>
        /// Path.Combine joins with a backslash on Windows, which is also the registry separator.
        /// </summary>
        static string RegistryPathCombine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public static string RegistryRoot
        {
            get
            {
                return RegistryPathCombine("SOFTWARE", "Autodesk\\Intent");
            }
        }

        /// <summary>
        /// Always R5, so every versioned registry path here lands under RegistryRoot\R5.
        /// </summary>
        public static string RegistryVersion
        {
            get
            {
                int lookupVersion = 5;
                return String.Format(CultureInfo.InvariantCulture, "R{0}", lookupVersion);
            }
        }

        /// <summary>
        /// For example, product id P gives RegistryRoot\R5\P.
        /// </summary>
        public static string ProductRegistryPath
        {
            get
            {
                string temp = RegistryPathCombine(RegistryRoot, RegistryVersion);
                return RegistryPathCombine(temp, ProductId);
            }
        }

        public static string ProductSettingsPath
        {
            get
            {
                return RegistryPathCombine(ProductRegistryPath, "Settings");
            }
        }

        /// <summary>
        /// Opened by SetProductId and kept open for the process; null until then.
        /// </summary>
        private static RegistryKey _RootCurrentUserRegistryKey;
        private static RegistryKey _ProductCurrentUserRegistryKey;
        private static RegistryKey _CommonCurrentUserRegistryKey;

        public static RegistryKey RootCurrentUserRegistryKey
        {
            get
            {
                return _RootCurrentUserRegistryKey;
            }
        }

        public static RegistryKey ProductCurrentUserRegistryKey
        {
            get
            {
                return _ProductCurrentUserRegistryKey;
            }
        }

        public static RegistryKey CommonCurrentUserRegistryKey
        {
            get
            {
                return _CommonCurrentUserRegistryKey;
            }
        }

        private static string _ProductRootDirectory;
        private static string _ProductBinDirectory;

        /// <summary>
        /// Root and Bin return the folders captured by SetProductId, so they are null before it
        /// runs; Library, Icons and the Help fallback build on Root.
        /// </summary>
        public static string GetFolderPath(FolderType folderType)
        {
            switch (folderType)
            {
                case FolderType.Root:
                    return _ProductRootDirectory;

                case FolderType.Bin:
                    {
                        return _ProductBinDirectory;
                    }

                case FolderType.Library:
                    {
                        return Path.Combine(_ProductRootDirectory, "Library");
                    }

                case FolderType.Icons:
                    {
                        string basePath = GetFolderPath(FolderType.Library);
                        return Path.Combine(basePath, "SystemIcons");
                    }

                case FolderType.Help:
                    {
                        string helpDir;
                        // A HelpDir host setting wins over the Root\Help default, and either one
                        // is passed through GetAbsPath.
                        IntentConfigXML.HostSettings.TryGetValue("HelpDir", out helpDir);
                        if (String.IsNullOrEmpty(helpDir))
                        {
                            helpDir = Path.Combine(_ProductRootDirectory, "Help");
                        }
                        helpDir = IntentConfigXML.GetAbsPath(helpDir);
                        return helpDir;
                    }
                case FolderType.AppData:
                    {
                        return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    }
                case FolderType.AppTemp:
                    {
                        // A per-product folder under the user's temp path, created here if absent,
                        // so callers can write into it at once.
                        string fMyOwnPrivateTempDir = CommonSettings.ProductName(true, false, true);//ePLM-14542 - Needs to be unique per product.
                        string ret = Path.Combine(Path.GetTempPath(), fMyOwnPrivateTempDir);
                        PathUtil.EnsurePathExists(ret);
                        return ret;
                    }
                case FolderType.installLog:
                    {
                        // The install log shares the AppTemp folder.
                        return GetFolderPath(FolderType.AppTemp);
                    }
                case FolderType.CommonAppData:
                    {
                        return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    }

                case FolderType.SharedDocuments:
                    {
                        // Common Documents:
                        // XP:     D:\Documents and Settings\All Users\Documents
                        // vista:  C:\ProgramData\Public\Public Documents
                        //
                        string documentsPath;
                        // Reads the all-users documents folder from the machine's Explorer Shell
                        // Folders key, defaulting to an empty string when the value is missing.
                        using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders"))
                        {
                            documentsPath = (string)key.GetValue("Common Documents", string.Empty);
                        }

                        // The product id folder is placed under a fixed two-level subfolder of
                        // that documents folder.
                        string relativePathToEtoProduct = Path.Combine(@"Autodesk", @"ETO 2012");
                        string combinedPath = Path.Combine(documentsPath, relativePathToEtoProduct);
                        return Path.Combine(combinedPath, ProductId);
                    }
                default:
                    {
                        // Any folder kind not listed above fails at the assert in debug builds and
                        // with InvalidOperationException in all builds.
                        Debug.Assert(false);
                        throw new InvalidOperationException("BUG: Unknown folder type.");
                    }
            }
        }

        public static string CombineFolderPath(FolderType folderType, string fileName)
        {
            return Path.Combine(GetFolderPath(folderType), fileName);
        }

        /// <summary>
        /// Adds dir at the front of this process's PATH unless an entry equal to it, ignoring case,
        /// is already there. For example, PATH C:\a;C:\b with dir C:\bin becomes C:\bin;C:\a;C:\b.
        /// Entries must match exactly, so C:\bin\ counts as different.
        /// </summary>
        private static void AddDirToPath(string dir)
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            string[] dirs = path.Split(';');

            if (dirs.Contains(dir, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            path = dir + ";" + path;
            Environment.SetEnvironmentVariable("PATH", path);
        }

        /// <summary>
        /// Puts the bin folder captured by SetProductId first on PATH.
        /// </summary>
        public static void SetPath()
        {
            AddDirToPath(GetFolderPath(FolderType.Bin));
        }

        private static string _HelpFilePath;

        /// <summary>
        /// Computed on first read and cached: the HelpFile host setting, or help.chm when that is
        /// absent or empty, joined to the Help folder. Later changes to the config or product id do
        /// not alter it.
        /// </summary>
        public static string HelpFilePath
        {
            get
            {
                if (_HelpFilePath == null)
                {
                    string helpFile;
                    IntentConfigXML.HostSettings.TryGetValue("HelpFile", out helpFile);

                    if (String.IsNullOrEmpty(helpFile))
                    {
                        helpFile = "help.chm";
                    }

                    _HelpFilePath = Path.Combine(Autodesk.Intent.Settings.GetFolderPath(FolderType.Help), helpFile);
                }
                return _HelpFilePath;
            }
        }

        /// <summary>
        /// Gives R5\subKey, relative to the root key.
        /// </summary>
        static string GetSubKeyPath(string subKey)
        {
            return RegistryPathCombine(RegistryVersion, subKey);
        }

        static private void SetupRootKeys()
        {
            _RootCurrentUserRegistryKey =
                Registry.CurrentUser.CreateSubKey(RegistryRoot, RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        /// <summary>
        /// CreateSubKey opens the key if it already exists, so repeated SetProductId calls reuse
        /// existing keys.
        /// </summary>
        static private RegistryKey SetupSubKey(string subKey)
        {
            string SoftwareAutodeskIntentSubKey = GetSubKeyPath(subKey);
            return _RootCurrentUserRegistryKey.CreateSubKey(SoftwareAutodeskIntentSubKey,
                RegistryKeyPermissionCheck.ReadWriteSubTree);
        }

        /// <summary>
        /// Same value as ProductRegistryPath without the product id.
        /// </summary>
        public static string RegSoftwareAutodeskIntentRn
        {
            get { return RegistryPathCombine(RegistryRoot, RegistryVersion); }
        }

        /// <summary>
        /// A plain flag with no backing in the config or registry; it starts false.
        /// </summary>
        public static bool ShowTimestamp
        {
            get;
            set;
        }
    }
}
