namespace Autodesk.Intent
{
	/// <summary>The answer to a user alert.</summary>
	public enum AlertResult
	{
		ALERT_CONTINUE,
		ALERT_CANCEL,
		ALERT_ERROR
	}
}

namespace Autodesk.Intent.Kernel
{
	/// <summary>Kernel error codes raised by the managed kernel classes.</summary>
	public static class kernelError
	{
		public const int DFK_DEPENDENCY_TRAP = 1002;
	}

	/// <summary>The model object that kernel callouts report to (CallbackMap.ModelSelf).</summary>
	public interface IKernelCallback
	{
	}

	/// <summary>Arguments of kernel functions.</summary>
	public static class CFunc
	{
		/// <summary>The argument of the given name, or at the given one-based index.</summary>
		public unsafe static global::Value* GetArg(void* voidbci, uint name, int index, void* p, ArgList* args)
		{
			return Module1.dfk_getArg(voidbci, name, index, p, args);
		}
	}
}
