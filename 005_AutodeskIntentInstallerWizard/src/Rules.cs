using System.Globalization;
using System.Windows.Controls;
using Autodesk.Intent.InstallerWizard.Properties;

namespace Autodesk.Intent.InstallerWizard
{
    /// <summary>
    /// XAML binding rule to generate a validation error when the string is empty
    /// </summary>
    public class RequiredFieldRule: ValidationRule
    {
        /// <summary>
        /// A null value casts to a null string and so fails the same way as an empty one.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (string.IsNullOrEmpty((string)value))
            {
                return new ValidationResult(false, Resources.RequiredField);
            }
            return new ValidationResult(true, null);
        }
    }

    /// <summary>
    /// Return a message that the Required field is missing
    /// </summary>
    public class RequiredFieldError : DataEntryError
    {
        /// <summary>
        /// Uses the shared required-field message; the second overload lets a page supply its own
        /// text.
        /// </summary>
        public RequiredFieldError(string wizardPage, string fieldName)
          : base(wizardPage, fieldName, Resources.RequiredField)
        {
        }

        public RequiredFieldError(string wizardPage, string fieldName, string customErrorMsg)
          : base(wizardPage, fieldName, customErrorMsg)
        {
        }
    }

}
