using System;
using Microsoft.Win32;

namespace Intent.Adoption.Internal
{
    /// <summary>Reads settings from the registry.</summary>
    public static class RegistryUtil
    {
        /// <summary>
        /// A flag of the key: true for a non-zero number or the text "true"; false when the key
        /// or the value is missing.
        /// </summary>
        public static bool GetBoolValue(RegistryKey key, string name)
        {
            object value = key == null ? null : key.GetValue(name);
            if (value is int)
                return (int)value != 0;
            bool flag;
            return value != null && bool.TryParse(value.ToString(), out flag) && flag;
        }
    }
}
