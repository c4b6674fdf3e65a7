using System;
using Microsoft.Win32;

namespace Autodesk.Intent.Common
{
    /// <summary>
    /// Turns a value read from the registry into a T; may throw FormatException or
    /// InvalidCastException for a value it cannot convert.
    /// </summary>
    public delegate T ConvertToHandler<T>(object value);

    /// <summary>
    /// User settings kept in the registry, in the "Settings" subkey of a product key.
    /// </summary>
    public static class CommonSettings
    {
        private const string SettingsSubKey = "Settings";

        /// <summary>
        /// The product's name: the product id given to <see cref="Settings.SetProductId"/> (or the
        /// common files name when there is none, or when withProductId is false), followed by the
        /// registry version when withVersion is set, without spaces when noSpaces is set.
        /// </summary>
        public static string ProductName(bool withProductId, bool withVersion, bool noSpaces)
        {
            string name = (withProductId && !string.IsNullOrEmpty(Settings.ProductId)) ? Settings.ProductId : Settings.CommonRegRoot;
            if (withVersion)
            {
                name += " " + Settings.RegistryVersion;
            }
            return noSpaces ? name.Replace(" ", string.Empty) : name;
        }

        /// <summary>
        /// An integer setting of the current product, or the default when it is not set.
        /// </summary>
        public static int GetSetting(string name, int defaultValue)
        {
            return GetSetting<int>(Settings.ProductCurrentUserRegistryKey, name, defaultValue, Convert.ToInt32);
        }

        /// <summary>
        /// A setting under the key, or the default when the key is null or the value is missing
        /// or does not convert.
        /// </summary>
        public static T GetSetting<T>(RegistryKey key, string name, T defaultValue, ConvertToHandler<T> convertTo)
        {
            return GetRegistryValue<T>(key, SettingsSubKey, name, defaultValue, convertTo);
        }

        /// <summary>
        /// Writes a setting under the key, where the GetSetting methods read it; does nothing when
        /// the key is null.
        /// </summary>
        public static void SetRegistrySetting(RegistryKey key, string name, object value)
        {
            if (key == null)
            {
                return;
            }
            using (RegistryKey settings = key.CreateSubKey(SettingsSubKey))
            {
                settings.SetValue(name, value);
            }
        }

        /// <summary>
        /// A value of the subkey path of the key (of the key itself when path is null), or the
        /// default when the key, subkey or value is missing or the value does not convert.
        /// </summary>
        public static T GetRegistryValue<T>(RegistryKey key, string path, string name, T defaultValue, ConvertToHandler<T> convertTo)
        {
            if (key == null)
            {
                return defaultValue;
            }
            RegistryKey subKey = string.IsNullOrEmpty(path) ? key : key.OpenSubKey(path);
            if (subKey == null)
            {
                return defaultValue;
            }
            try
            {
                object value = subKey.GetValue(name);
                return value == null ? defaultValue : convertTo(value);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
            catch (InvalidCastException)
            {
                return defaultValue;
            }
            finally
            {
                if (subKey != key)
                {
                    subKey.Close();
                }
            }
        }
    }
}
