/*
 * Lists the kernel status values and defines the Kernel-category exception, which carries an
 * integer error code and a message.
 */
using System;
using Autodesk.IntentBase.Properties;

namespace Autodesk.Intent.Exceptions
{
  /// <summary>
  /// The statuses that the kernel can assign to itself.
  /// </summary>
  public enum KernelStatus
  {
    /// <summary>
    /// Values are implicit and run from 0 here to 15 for Unknown.
    /// </summary>
    OutOfMemory,
    InternalError,
    InvalidArgument,
    NotSupported,
    ArgumentOutOfRange,
    ObjectDeleted,
    ObjectBusy,
    Degenerate,
    ObjectInvalid,
    CreationFailed,
    NameAlreadyExists,
    NotFound,
    NotEqual,
    OutOfBounds,
    ObjectDisabled,
    Unknown
  }

  /// <summary>
  /// For internal only.
  /// </summary>
  [Serializable]
  public class KernelException : IntentException
  {
    /// <summary>
    /// This constructor uses the resource text for an unknown kernel error as the message.
    /// </summary>
    [Obsolete("Provide a 'message' argument")]
    public KernelException (int err)
      :
      this (err, Resources.KernelException_Unknown)
    {
    }

    public KernelException (int err, string message)
      :
      base (ExceptionCategory.Kernel, err, message)
    {
    }
  }
}
