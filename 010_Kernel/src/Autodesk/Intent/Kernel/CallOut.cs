/*
 * Declares a callback delegate, an OK/Error status enum and a shared kernel-callback slot.
 */
using System.Windows.Forms;
using Autodesk.Intent.Kernel;

public delegate void CFuncCLI(CFuncCLIArgs args);

namespace Autodesk.Intent.Kernel
{
	public enum DFKStatus
	{
		OK = 0,
		Error = 1
	}
}

internal static class CallbackMap
{
	public static IKernelCallback ModelSelf;
}
