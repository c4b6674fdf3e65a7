/*
 * Holds the host's display flags and library search path, and stores them as registry values under
 * the product's current-user key. The constructor loads every value at once, passing a default for
 * each one. WriteOptions saves them back. The search path is kept as numbered values SearchPath_0,
 * SearchPath_1, and so on, ended by an empty value. ModelFileName and ExpressionToEvaluate are
 * neither read nor written here.
 */
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Intent.Common;

namespace Autodesk.Intent.MinHost
{
    class Options
    {
        private const string _RegistryPath = "Settings";
        private const string SEARCHPATHNAME = "SearchPath";
        private const string SHOWDESIGNNAMES = "ShowDesignNames";
        private const string SHOWCATEGORIES = "ShowCategories";
        private const string SHOWOWNER = "ShowOwner";
        private const string SHOWHIDDEN = "ShowHidden";
        private const string SHOWCHILDREN = "ShowChildren";
        private const string SHOWMETHODS = "ShowMethods";
        private const string SHOWGROUPS = "ShowGroups";

        public Options()
        {
            ReadOptions();
        }

        public void WriteOptions()
        {
            WriteSearchPath();

            SetRegistryValue(SHOWDESIGNNAMES, ShowDesignNames);
            SetRegistryValue(SHOWCATEGORIES, ShowCategories);
            SetRegistryValue(SHOWOWNER, ShowOwner);
            SetRegistryValue(SHOWHIDDEN, ShowHidden);
            SetRegistryValue(SHOWCHILDREN, ShowChildren);
            SetRegistryValue(SHOWMETHODS, ShowMethods);
            SetRegistryValue(SHOWGROUPS, ShowGroups);
        }

        private void ReadOptions()
        {
            ReadSearchPath();
            ShowDesignNames = GetRegistryValue(SHOWDESIGNNAMES, true);
            ShowCategories = GetRegistryValue(SHOWCATEGORIES, true);
            ShowOwner = GetRegistryValue(SHOWOWNER, true);
            ShowHidden = GetRegistryValue(SHOWHIDDEN, true);
            ShowChildren = GetRegistryValue(SHOWCHILDREN, true);
            ShowMethods = GetRegistryValue(SHOWMETHODS, false);
            ShowGroups = GetRegistryValue(SHOWGROUPS, false);
        }

        /// <summary>
        /// The stored value is parsed with Convert.ToBoolean, and the default is passed through to
        /// the shared registry helper.
        /// </summary>
        private static bool GetRegistryValue(string name, bool defaultValue)
        {
            return GetRegistryValue(name, defaultValue, System.Convert.ToBoolean);
        }

        private void ReadSearchPath()
        {
            List<string> items = new List<string>();
            // Reads SearchPath_0, SearchPath_1, and so on until one is null or empty. For example,
            // with paths at 0 and 1 and an empty value at 2, two paths are loaded. A gap therefore
            // hides every later entry.
            for (int i = 0; ; i++)
            {
                string key = GetKeyName(i);
                string path = GetRegistryValue<string>(key, null, System.Convert.ToString);
                if (string.IsNullOrEmpty(path))
                    break;
                items.Add(path);
            }

            SearchPath = items.ToArray();
        }

        private void WriteSearchPath()
        {
            int i = 0;
            foreach (string path in SearchPath)
            {
                SetRegistryValue(GetKeyName(i), path);
                ++i;
            }
            // The empty value after the last path ends the list for ReadSearchPath, so entries
            // left over from a longer earlier list are not read back. For example, after two paths
            // are written, SearchPath_2 is blanked.
            SetRegistryValue(GetKeyName(i), string.Empty);
        }

        private static string GetKeyName(int index)
        {
            // Invariant culture keeps the key names the same in every locale; for example, index 3
            // gives SearchPath_3.
            return string.Format(CultureInfo.InvariantCulture, "{0}_{1}", SEARCHPATHNAME, index);
        }

        #region Public Properties
        public string ModelFileName { get; set; }
        public string ExpressionToEvaluate { get; set; }
        public bool ShowDesignNames { get; set; }
        public bool ShowCategories { get; set; }
        public bool ShowOwner { get; set; }
        public bool ShowHidden { get; set; }
        public bool ShowChildren { get; set; }
        public bool ShowMethods { get; set; }
        public bool ShowGroups { get; set; }

        private string[] _SearchPath;
        public string[] SearchPath
        {
            get
            {
                return _SearchPath;
            }
            set
            {
                // The setter stores a copy of the array, so later changes to the caller's array do
                // not alter the options, while the getter returns the stored array itself. A null
                // value throws NullReferenceException.
                _SearchPath = (string[])value.Clone();
            }
        }

        #endregion

        #region Routines to assist with reading and writing settings
        private static void SetRegistryValue<T>(string name, T value)
        {
            CommonSettings.SetRegistrySetting(Settings.ProductCurrentUserRegistryKey, name, value);
        }

        private static T GetRegistryValue<T>(string valueName, T defaultValue, ConvertToHandler<T> ConvertToT)
        {
            return CommonSettings.GetRegistryValue(Settings.ProductCurrentUserRegistryKey, _RegistryPath, valueName, defaultValue, ConvertToT);
        }
        #endregion
    }
}
