using System.Runtime.InteropServices;

// Natives of the kernel library `dfk` that DFKWrapper's members call and no NativeKernelBridge wrapper covers.
internal static unsafe partial class Module1
{
	// With evaluate false only a part that exists already is returned, else null.
	[DllImport("dfk")] public static extern int dfk_translateSourceFile(char* inFile, char* outFile, char* indentChars, char* headMixin, int maxLine, int* problems);
}
