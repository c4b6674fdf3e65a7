/*
 * Exception for failures to locate or load the Intent installation. The formatting constructors
 * build their message with the current culture, and the three-argument one also keeps an inner
 * exception.
 */
using System;

namespace Autodesk.Intent.Inventor.StarterAddin
{
  using CurrentCulture = System.Globalization.CultureInfo;
  using Res = Properties.Resources;


  internal class IntentInstallationException : ApplicationException {
    internal IntentInstallationException (string message) : base (message) {}
    internal IntentInstallationException (string format, object o1)
      : this (string.Format (CurrentCulture.CurrentCulture, format, o1)) { }
    internal IntentInstallationException (string format, string o1, Exception innerException)
      : base (string.Format (CurrentCulture.CurrentCulture, format, o1), innerException) { }
  };
};
