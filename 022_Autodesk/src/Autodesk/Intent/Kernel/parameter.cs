using System;

namespace Autodesk.Intent.Kernel
{
    public class Parameter
    {
        readonly string _name;
        readonly string _formula;

        internal Parameter(string name, string formula)
        {
            _name = name;
            _formula = formula;
        }
        /// <summary>
        /// Builds the name from a kernel token and copies the formula from a native null-terminated
        /// string, so the pointer need not stay valid afterwards.
        /// </summary>
        internal unsafe Parameter(UInt32 nameToken, char* formula)
        {
            _name = new TokenID((int)nameToken).AsString;
            _formula = new string(formula);
        }

        public string Name 
        {
            get {return _name;}
        }
        public string Formula
        {
            get {return _formula;}
        }
    }
}
