using Autodesk.Intent;
using Autodesk.Intent.Exceptions;

namespace Autodesk.Intent.Kernel
{
class IntentError
{

    /// <summary>
    /// Builds a kernel exception from an error code, with either a supplied message or the code's
    /// standard text.
    /// </summary>
    static internal KernelException CreateKernelException(int err, string message)
    {
        return new KernelException(err, message);
    }

    static internal KernelException CreateKernelException(int err)
    {
        return new KernelException(err, Utils.Error_String(err));
    }
}
} // Autodesk.Intent.Kernel
