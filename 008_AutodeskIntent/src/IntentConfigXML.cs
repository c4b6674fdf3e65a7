/*
 * Reads the Intent.Config XML file in a binary folder once, in the constructor, into dictionaries:
 * root-level text settings, per-library entries, security switches and the host product's own
 * settings. The XmlDocument exists only while the constructor runs; after that every getter
 * answers from the dictionaries and the cached install directory. Library getters go through
 * GetStringValue, so a library missing from the file reads as null and the typed getters supply
 * defaults. Security values are static, so the most recently constructed instance sets them for
 * the whole process.
 */
namespace Autodesk.Intent
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Linq;
    using System.Globalization;
    using Autodesk.IntentBase.Properties;

    internal class IntentConfigXML
    {
        private const string IntentConfig = "Intent.Config";
        private const string LibArgs = "Args";
        private const string LibProvider = "AutodeskProvided";
        private const string LibLocked = "Locked";
        private const string LibPrettyName = "PrettyName";
        private const string LibType = "Type";
        private const string LibResAssy = "ResourceAssembly";
        private const string LibResColl = "ResourceCollection";
        private const string LibHelpId = "HelpId";

        private const string SecurityNode = "Security";
        private const string SecurityNodeDlls = "DLLs";
        private const string SecurityMasterSwitch = "MasterSwitch";
        private const string SecurityOneTimeOverrides = "OneTimeOverrides";

        /// <summary>
        /// Folder that holds Intent.Config; relative paths in the file are resolved against it, not
        /// against the current directory.
        /// </summary>
        private string _BinFoder;
        public string BinDir
        {
            get { return _BinFoder; }
        }

        private Dictionary<string, string> _Settings = new Dictionary<string, string>(
            StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Filled on first access to InstallDir, which ReadIntentConfig forces while the document
        /// is still loaded.
        /// </summary>
        private string _InstallDir;
        public string InstallDir
        {
            get 
            { 
                // A missing or empty /Intent/InstallDir gives the parent of BinDir; a rooted value
                // is normalized; a relative one resolves against BinDir, so ".." with BinDir
                // ending in Intent\bin gives the Intent folder. After the first success the cached
                // value is returned without reading again.
                if(string.IsNullOrEmpty(_InstallDir))
                {
                    string installDir = GetInnerText(@"/Intent/InstallDir", null);
                    if(string.IsNullOrEmpty(installDir))
                    {
                        var di = new DirectoryInfo(BinDir);
                        _InstallDir = di.Parent.FullName;
                    }
                    else if(Path.IsPathRooted(installDir))
                    {
                        _InstallDir = Path.GetFullPath(installDir);
                    }
                    else
                    {
                        installDir = Path.Combine(BinDir, installDir);
                        _InstallDir = Path.GetFullPath(installDir);
                    }    
                    // check directories exists
                    if(!Directory.Exists(_InstallDir))
                    {
                        throw new InvalidOperationException(
                            string.Format(CultureInfo.CurrentCulture, Resources.BUGInstallLocationDoesNotExist0, _InstallDir));
                    }
                }
                return _InstallDir;
            }
        }
        public string[] Libraries
        {
            get 
            {
                // Returns a new array of the library names, so callers cannot change the
                // dictionary through it.
                return _Libraries.Keys.ToArray();
            }
        }

        /// <summary>
        /// Maps each library name, ignoring case, to its eight entry values.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> _Libraries = new Dictionary<string,Dictionary<string,string>>(
            StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> _HostSettings = new Dictionary<string, string>(
            StringComparer.OrdinalIgnoreCase);

        private string _ProductID;

        XmlDocument XmlDocument
        { 
            get; 
            set;
        }

        public IntentConfigXML(string binFolder, string productID)
        {
            // Spaces are removed because the ID is used as an XPath element name under the root,
            // so "My Host" looks for <MyHost>; productID must not be null.
            _ProductID = productID.Replace(" ", string.Empty);
            _BinFoder = binFolder;
            string file = Path.Combine(binFolder, IntentConfig);
            if (!File.Exists(file))
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, Resources.BUGIntentConfigFileNotFoundAt0, binFolder));
            }

            XmlDocument = new XmlDocument();
            // A null XmlResolver keeps Load from fetching external DTDs or entities.
            XmlDocument.XmlResolver = null;
            try
            {
                XmlDocument.Load(file);
                ReadIntentConfig();
            }
            catch (Exception e)
            {
                // Any failure while loading or reading, including a missing install folder, a
                // missing section or a duplicate key, is rethrown as InvalidOperationException
                // carrying the file path and the original message.
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, Resources.BUGErrorLoadingConfigurationFile01, file, e.Message));
            }
            finally
            {
                // The document is dropped on every path, so no reader may run after construction.
                XmlDocument = null;
            }
        }

        private void ReadIntentConfig()
        {
            // InstallDir reads the document through GetInnerText, so it must be resolved now; once
            // XmlDocument is null, GetInnerText would swallow the error and InstallDir would fall
            // back to the parent of BinDir.
            var installDir = InstallDir; // force Install dir to be initialized
            var binDir = BinDir;

            // Global settings, libraries, security and host settings are read in that order.
            ReadGlobalSettings();
            ReadLibraries();
            ReadSecuritySettings();
            ReadHostSettings();
        }

        public Dictionary<string, string> HostSettings
        {
            get { return _HostSettings; }
        }

        private void ReadHostSettings()
        {
            // Without a product ID the host settings are left as they are. Each child element of
            // the product element becomes one entry keyed by its element name, and a repeated name
            // throws from Dictionary.Add and fails the load.
            if (!string.IsNullOrEmpty(_ProductID))
            {
                _HostSettings.Clear();
                XmlNode productNodes = XmlDocument.DocumentElement.SelectSingleNode(_ProductID);
                if (productNodes != null)
                {
                    foreach (XmlNode node in productNodes.ChildNodes)
                    {
                        if (node is XmlElement)
                        {
                            _HostSettings.Add(node.Name, node.InnerText);
                        }
                    }
                }
            }
        }

        private static string ReadChildNode(XmlNode node, string name, string defaultValue)
        {
            // A null node and a missing child both give defaultValue, while an empty element that
            // exists gives "".
            if (node == null)
            {
                return defaultValue;
            }
            XmlNode child = node.SelectSingleNode(name);
            if (child == null)
            {
                return defaultValue;
            }
            return child.InnerText;
        }

        private static void ProcessLibraryEntry(Dictionary<string, string> innerDictionary, XmlNode libNode, string entry)
        {
            // A missing element is stored as an empty string, so every listed library has all
            // eight keys.
            string innerValue = ReadChildNode(libNode, entry, string.Empty);
            innerDictionary.Add(entry, innerValue);
        }

        private static void ProcessLibrary(
            Dictionary<string, string> innerDictionary, XmlNode libNode)
        {
            ProcessLibraryEntry(innerDictionary, libNode, LibArgs);
            ProcessLibraryEntry(innerDictionary, libNode, LibProvider);
            ProcessLibraryEntry(innerDictionary, libNode, LibLocked);
            ProcessLibraryEntry(innerDictionary, libNode, LibPrettyName);
            ProcessLibraryEntry(innerDictionary, libNode, LibType);
            ProcessLibraryEntry(innerDictionary, libNode, LibResAssy);
            ProcessLibraryEntry(innerDictionary, libNode, LibResColl);
            ProcessLibraryEntry(innerDictionary, libNode, LibHelpId);
        }

        private Dictionary<string, string> GetLibraryDesc(string name)
        {
            Dictionary<string, string> value;
            _Libraries.TryGetValue(name, out value);
            return value;
        }

        public string GetAbsPath(string path)
        {
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(BinDir, path);
                return Path.GetFullPath(path);
            }
            return Path.GetFullPath(path);
        }

        private string GetStringValue(string libraryName, string entry)
        {
            // Null only when the library itself is unknown; for a listed library a missing entry
            // comes back as "" because ProcessLibrary filled every key.
            string stringValue = null;
            var innerDictionary = GetLibraryDesc(libraryName);
            if (innerDictionary != null)
            {
                innerDictionary.TryGetValue(entry, out stringValue);
            }
            return stringValue;
        }

        /// <summary>
        /// Null, "", "0", "False" and "No", in any case, are false; everything else, including
        /// "off" or "n", is true.
        /// </summary>
        public static bool ConvertToBoolean(string str)
        {
            bool boolValue = false;
            if (!string.IsNullOrEmpty(str)
                && !string.Equals(str, @"0", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(str, @"False", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(str, @"No", StringComparison.OrdinalIgnoreCase))
            {
                boolValue = true;
            }
            return boolValue;
        }

        private bool GetBoolValue(string libraryName, string entry)
        {
            string stringValue = GetStringValue(libraryName, entry);
            return ConvertToBoolean(stringValue);
        }

        public string LibraryPath(string libraryName)
        {
            // An empty Args entry for a listed library combines with BinDir to the full path of
            // BinDir itself.
            string path = GetStringValue(libraryName, LibArgs);
            if (path != null)
            {
                path = GetAbsPath(path);
            }
            return path;
        }

        public bool LibraryAdskProvided(string libraryName)
        {
            return GetBoolValue(libraryName, LibProvider);
        }

        public bool LibraryLocked(string libraryName)
        {
            return GetBoolValue(libraryName, LibLocked);
        }

        public string LibraryPrettyName(string libraryName)
        {
            // Falls back to the library name only when the library is unknown; a listed library
            // without PrettyName gives "".
            string name = GetStringValue(libraryName, LibPrettyName);
            if (name == null)
            {
                name = libraryName;
            }
            return name;
        }

        public string LibraryType(string libraryName)
        {
            // "TextFile" is used only for an unknown library; a listed library without a Type
            // element gives "".
            string type = GetStringValue(libraryName, LibType);
            if (type == null)
            {
                type = "TextFile";
            }
            return type;
        }

        public string LibraryResourceAssembly(string libraryName)
        {
            return GetStringValue(libraryName, LibResAssy);
        }

        public string LibraryResourceCollection(string libraryName)
        {
            return GetStringValue(libraryName, LibResColl);
        }

        public string LibraryHelpID(string libraryName)
        {
            return GetStringValue(libraryName, LibHelpId);
        }

        private string GetInnerText(string xpath, string defaultValue)
        {
            // Any failure, such as a missing node (InnerText on null) or a null document, yields
            // defaultValue.
            string text = null;
            try
            {
                XmlNode installDir = XmlDocument.SelectSingleNode(xpath);
                text = installDir.InnerText;
            }
            catch
            {
                text = defaultValue;
            }
            return text;
        }

        /// <summary>
        /// Static, so these are shared by all instances and hold whatever the last instance to read
        /// security found.
        /// </summary>
        public static SecuritySwitchState SecuritySwitch{get; private set;}
        public static bool SecurityOnetimeOverrides{get; private set;}

        public static bool IsDllSecure(string dllName)
        {
            // DLLs that are not listed and DLLs not marked allowed both return false.
            bool allowed;
            _SecurityDllsSettings.TryGetValue(dllName, out allowed);
            return allowed;
        }

        private static Dictionary<string, bool> _SecurityDllsSettings = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        private void ReadSecuritySettings()
        {
            // A missing Security node or unparsable MasterSwitch text gives AllowAll, and
            // OneTimeOverrides defaults to "true". The DLLs child is read from securityNode
            // directly, so Security and DLLs must both exist for the load to succeed.
            var securityNode = XmlDocument.DocumentElement.SelectSingleNode(SecurityNode);
            string masterSwitchSetting = ReadChildNode(securityNode, SecurityMasterSwitch, SecuritySwitchState.AllowAll.ToString());
            try
            {
                SecuritySwitch = (SecuritySwitchState)Enum.Parse(typeof(SecuritySwitchState), masterSwitchSetting, true);
            }
            catch
            {
                SecuritySwitch = SecuritySwitchState.AllowAll;
            }

            string onetimeSetting = ReadChildNode(securityNode, SecurityOneTimeOverrides, "true");
            SecurityOnetimeOverrides = ConvertToBoolean(onetimeSetting);

            _SecurityDllsSettings.Clear();
            var dllsNode = securityNode.SelectSingleNode(SecurityNodeDlls);
            foreach(XmlNode dllNode in dllsNode.SelectNodes("DLL"))
            {
                var dllName = dllNode.Attributes["name"].Value;
                // Only the text "allowed", in any case, permits a DLL; "yes" or "true" do not.
                var allowed = string.Equals("allowed", dllNode.InnerText, StringComparison.OrdinalIgnoreCase);
                // A DLL listed twice, ignoring case, throws here and fails the load.
                _SecurityDllsSettings.Add(dllName, allowed);
            }
        }

        private void ReadLibraries()
        {
            // The root needs a Libraries element, each Library child needs a name attribute, and
            // names must be unique ignoring case, or the load fails.
            _Libraries.Clear();
            XmlNode libraries = XmlDocument.DocumentElement.SelectSingleNode("Libraries");
            foreach (XmlNode node in libraries.SelectNodes("Library"))
            {
                var libName = node.Attributes["name"].Value;
                var innerDictionary = new Dictionary<string, string>(
                    StringComparer.OrdinalIgnoreCase);
                ProcessLibrary(innerDictionary, node);
                _Libraries.Add(libName, innerDictionary);
            }
        }

        private void ReadGlobalSettings()
        {
            _Settings.Clear();
            // Keeps only root children whose first child is a text node, such as <Key>value</Key>;
            // section elements such as Libraries start with a child element and are skipped. A
            // repeated setting name throws and fails the load.
            foreach (XmlNode node in XmlDocument.DocumentElement.ChildNodes)
            {
                if (node is XmlElement && node.HasChildNodes
                    && node.ChildNodes[0] is XmlText)
                {
                    _Settings.Add(node.Name, node.InnerText);
                }
            }
        }

        public string GetSetting(string settingName)
        {
            string value;
            // Unknown settings give null; names compare ignoring case.
            _Settings.TryGetValue(settingName, out value);
            return value;
        }
    }
}
