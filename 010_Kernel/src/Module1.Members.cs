using System.Runtime.InteropServices;

// Natives of the kernel library `dfk` that DFKWrapper's members call and no NativeKernelBridge wrapper covers.
internal static unsafe partial class Module1
{
	// Translates a version 2 source file to the current language (IntentUp); it stays native.
	[DllImport("dfk")] public static extern int dfk_translateSourceFile(char* inFile, char* outFile, char* indentChars, char* headMixin, int maxLine, int* problems);
}
