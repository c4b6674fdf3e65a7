using System.Runtime.CompilerServices;

namespace Autodesk.Intent.Kernel
{
    /// <summary> Method Function Argument <para />
    ///   <param name="_Name"> Name </param> <para />
    ///   <param name="_DataType"> Datatype </param> <para />
    ///   <param name="_ArgumentKind"> Needed for dynamic arguments </param> <para />
    ///   <param name="_DefaultArgumentSource"> Needed for dynamic arguments </param> <para />
    /// </summary>
    public class MethodFunctionArgument
	{
	    public readonly string _Name;
        public readonly Autodesk.Intent.Kernel.DataType _DataType;
        public readonly Autodesk.Intent.Kernel.ArgumentKind _ArgumentKind;
        public readonly string _DefaultArgumentSource;

	    public MethodFunctionArgument(string name,
            Autodesk.Intent.Kernel.DataType dataType,
            Autodesk.Intent.Kernel.ArgumentKind argumentKind,
            string defaultArgumentSource)
	    {
	        _Name = name;
	        _DataType = dataType;
	        _ArgumentKind = argumentKind;
	        _DefaultArgumentSource = defaultArgumentSource;
	    }

        /// <summary> Reads the arguments of a function or method from the kernel. </summary>
        internal static unsafe System.Collections.Generic.List<MethodFunctionArgument> ExtractFunctionArguments(FunObj* function)
        {
            System.Collections.Generic.List<MethodFunctionArgument> args = new System.Collections.Generic.List<MethodFunctionArgument>();
            int count = Module1.dfk_funArgumentCount(function);
            for (int i = 0; i < count; i++)
            {
                uint name;
                DF_type type;
                int kind;
                char* defaultSource;
                Module1.dfk_funArgument(function, i, &name, &type, &kind, &defaultSource);
                args.Add(new MethodFunctionArgument(new TokenID((int)name).AsString, Conversion.ConvertDataType(type),
                    (ArgumentKind)kind, (defaultSource == null ? null : new string(defaultSource))));
            }
            return args;
        }
	}
}
