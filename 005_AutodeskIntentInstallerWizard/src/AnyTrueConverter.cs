using System;
using System.Timers;
using System.Windows;
using System.Windows.Data;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// This converter returns false if any of the values is true, and returns true if every value
    /// is null, not a boolean, or false.
    /// </summary>
    public class AnyTrueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Intended to enable a control only when no bound flag is set; a null array counts as
        /// "none set".
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (null == values)
            {
                return true;
            }

            foreach (object o in values)
            {
                // Values that are not booleans, such as unset bindings, are ignored rather than
                // treated as true.
                if (null != o && o is bool && (bool)o)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// One-way only; two-way bindings through this converter will throw.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
