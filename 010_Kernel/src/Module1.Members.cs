using System.Runtime.InteropServices;

// Natives of the kernel library `dfk` that DFKWrapper's members call and no NativeKernelBridge wrapper covers.
internal static unsafe partial class Module1
{
	[DllImport("dfk")] public static extern int dfk_createLibrary(char* libName, char* prettyName, char* libType, char** args, bool isLocked, bool isSystem, char* resourceAssembly, char* resourceCollection);
	// objType 9 is a design, 50 a function.
	[DllImport("dfk")] public static extern bool dfk_isKnownInvalid(uint name, uint objType);
	[DllImport("dfk")] public static extern int dfk_funWriteToString(FunObj* f, iSTRING* str);
	[DllImport("dfk")] public static extern void dfk_iStringAssign(iSTRING* str, char* text);
	// With evaluate false only a part that exists already is returned, else null.
	[DllImport("dfk")] public static extern int dfk_getPart(uint* refChain, bool evaluate, void** part_out);
	[DllImport("dfk")] public static extern int dfk_partGetActualRule(void* partHandle, uint ruleNo, iRule_s** pRule, void** ppBaseRule, bool defaulted);
	[DllImport("dfk")] public static extern int dfk_evaluateExpression(void* part, char* expression, Value* value_out);
	[DllImport("dfk")] public static extern int dfk_translateSourceFile(char* inFile, char* outFile, char* indentChars, char* headMixin, int maxLine, int* problems);
}
