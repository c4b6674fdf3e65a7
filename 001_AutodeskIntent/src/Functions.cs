using System;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// Provides programmatic access to Intent functions and subroutines
    /// </summary>
    public sealed class Functions : FunctionsEnumerator
    {
        private readonly Library m_library;

        internal Functions(Library library) : base(library, LibraryFunctionSelection.All)
        {
            this.m_library = library;
        }

        /// <summary>
        /// Adds an new function or subroutine to a user library (e.g. UserLib)
        /// </summary>
        /// <param name="name">Name of the function</param>
        /// <returns></returns>
        public Function Add(string name)
        {
            // The name is checked before it is pasted into the source text that gets compiled.
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(name);

            // For the name Foo this yields a stub function Foo() As Any that returns NoValue, with
            // each line ended by Environment.NewLine.
            string returnVal = string.Format("Function {0}() As Any{1} Return NoValue{1}End Function{1}", name, Environment.NewLine);

            DFKWrapper.CompileString(String.Empty, returnVal);
            DFKWrapper.SetFunctionLibrary(name, m_library.Name);

            // Reloads the function list from the library so the lookup below finds the function
            // just compiled.
            Reset(DFKWrapper.AllFunctionNames(this.m_library.Name));
            
            return this[name];
        }      
    }
}
