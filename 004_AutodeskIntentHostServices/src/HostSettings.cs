using System;

using Microsoft.Win32;
using Autodesk.Intent.Common;

namespace Autodesk.Intent.HostServices
{
    /// <summary>
    /// Provisional class used to save user requests of preferences.
    /// Implementation here is very limited because there's no user interface yet
    /// for defining their preferences!
    /// 
    /// The mechanism loads saved settings from the user registry at startup.
    /// </summary>
    public static class HostSettings
    {
        /// <summary>
        /// Every write goes to the product's current-user key. Bool and string values reach here as
        /// object, and the storage format is left to CommonSettings.
        /// </summary>
        static void SetRegSetting(string setting, object value)
        {
            CommonSettings.SetRegistrySetting(Settings.ProductCurrentUserRegistryKey, setting, value);
        }

        /// <summary>
        /// Returns a bool Setting from registry
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static bool GetSetting(string setting, bool defaultValue)
        {
            // The default and Convert.ToBoolean are handed to CommonSettings. How a missing or
            // non-boolean stored value is treated depends on that helper.
            return CommonSettings.GetSetting<bool>(Settings.ProductCurrentUserRegistryKey, setting, defaultValue,
                new ConvertToHandler<bool>(Convert.ToBoolean));
        }

        /// <summary>
        /// Returns a string Setting from registry
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static string GetSetting(string setting, string defaultValue)
        {
            // Convert.ToString is used as the converter, so the stored value is returned as text.
            return CommonSettings.GetSetting<string>(Settings.ProductCurrentUserRegistryKey, setting, defaultValue,
                new ConvertToHandler<string>(Convert.ToString));
        }

        /// <summary>
        /// Sets a bool registry setting
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="value"></param>
        public static void SetSetting(string setting, bool value)
        {
            // Pairs with GetSetting(string, bool) under the same key and setting name.
            SetRegSetting(setting, value);
        }

        /// <summary>
        /// Sets a string registry setting
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="value"></param>
        public static void SetSetting(string setting, string value)
        {
            // Pairs with GetSetting(string, string) under the same key and setting name.
            SetRegSetting(setting, value);
        }
    }
}
