using System;
using System.Collections.Generic;

namespace Autodesk.Intent.Common.UI.SyntaxEditor
{
    /// <summary>
    /// Asks the editor's owner for the signature of the function being called. The owner fills in
    /// ReturnType and Arguments; Arguments left null means the function is unknown and no hint is
    /// shown.
    /// </summary>
    public class ParameterInfoRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// One argument of the signature; an empty OptionalValue means the argument is required.
        /// </summary>
        public class Argument
        {
            public Argument(string name, string type, string optionalValue)
            {
                Name = name;
                Type = type;
                OptionalValue = optionalValue;
            }

            public string Name { get; private set; }
            public string Type { get; private set; }
            public string OptionalValue { get; private set; }
        }

        public string FunctionName { get; set; }

        /// <summary>
        /// False when the name follows a period (a method call, not a plain function call).
        /// </summary>
        public bool CanBeFunctionCall { get; set; }

        public string ReturnType { get; set; }

        public IList<Argument> Arguments { get; set; }
    }
}
