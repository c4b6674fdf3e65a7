// Stand-in for the kernel's licence manager: the native licensing behind a licence server that
// this machine cannot have. It always refuses: every licence is reported restricted.
namespace Autodesk.Intent.Kernel
{
	public static class dflm
	{
		/// <summary>Whether the licence is a restricted one; the stand-in always says it is.</summary>
		public static bool isRestricted()
		{
			return true;
		}
	}
}
