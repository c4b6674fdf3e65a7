using System;
using Autodesk.IntentBase.Properties;

namespace Autodesk.Intent.Exceptions
{
  /// <summary>
  /// Wraps an arbitrary exception, keeping its message.
  /// </summary>
  [Serializable]
  public class WrappedException : IntentException
  {
    /// <summary>
    /// Only the message is kept; the inner exception is not passed on, so its stack trace and type
    /// are lost.
    /// </summary>
    public WrappedException (System.Exception innerException)
      :
      base (ExceptionCategory.General, innerException.Message)
    {
    }
  }
}
