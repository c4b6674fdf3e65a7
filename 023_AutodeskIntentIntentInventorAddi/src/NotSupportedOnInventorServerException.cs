using System;
using System.Globalization;

using Autodesk.Intent.IntentInventor.Addin.Properties;

namespace Autodesk.Intent.IntentInventor.Addin
{
    /// <summary>
    /// Exception thrown if current operation is not supported under Inventor server model,
    /// e.g. Intent Activation Files, Intent Parameters, e.t.c.
    /// </summary>
    class NotSupportedOnInventorServerException : IntentException
    {
        /// <summary>
        /// The message is formatted into a localized resource template with the current culture, so
        /// callers pass only the name of the unsupported operation.
        /// </summary>
        public NotSupportedOnInventorServerException(string message)
            : base(ExceptionCategory.Undefined, String.Format(
                CultureInfo.CurrentCulture, Resources.OperationIsNotSupportedOnInventorServer0, message))
        {
        }
    }

    /// <summary>
    /// Raised when an operation arrives before the add-in has been initialised to handle it.
    /// </summary>
    class NotInitializedAddinException : IntentException
    {
        public NotInitializedAddinException(string message)
            : base(ExceptionCategory.Undefined, String.Format(
                CultureInfo.CurrentCulture, Resources.AddinIsNotInitializedToHandleOperation0, message))
        {
        }
    }
}
