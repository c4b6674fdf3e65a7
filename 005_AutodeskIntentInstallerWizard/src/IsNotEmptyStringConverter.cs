/*
 * One-way binding converter that returns true for a non-empty string and false for an empty one.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Autodesk.Intent.InstallerWizard
{
  /// <summary>
  /// Xaml binding class: convert a string to a boolean true/false
  /// </summary>
  public class IsNotEmptyStringConverter : IValueConverter
  {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null yields true, unlike string.IsNullOrEmpty below, and any non-string value throws
            // on the cast.
            if (value == null)
                return true;
            return !string.IsNullOrEmpty((string)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
