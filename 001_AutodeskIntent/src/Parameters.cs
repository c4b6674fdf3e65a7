using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Collection of Parameters
    /// </summary>
    public sealed class Parameters
        : ParametersEnumerator
    {
        //
        // Constructors
        //

        public Parameters()
        {
        }

        /// <summary>
        /// Constructs a parameters collection and initializes it with a parameter
        /// named "Design".
        /// </summary>
        /// <param name="designName">The name of the design.</param>
        public Parameters(Name designName)
        {
            // For example a design named "Box" gives a parameter Design with formula ":Box".
            this.Add("Design", new Source(designName.ToFormula()));
        }

        public Parameter Add(string name, Source formula)
        {
            Parameter p = new Parameter(name, formula);
            // Adding a duplicate name is checked by the base collection.
            this.Add(p, true); // true == checkForDuplicates
            return p;
        }

        /// <summary>
        /// A null value becomes an empty Value; frame values, or vectors containing them at any
        /// depth, are rejected with ArgumentException before any parameter is added.
        /// </summary>
        public Parameter Add(string name, Value valueArg)
        {
            if (valueArg == null)
            {
                // Default the value to Empty if not supplied.
                valueArg = new Value();
            }
            // is the value complex?  If so, throw an exception.
            if (CanBeConvertedToFormula(valueArg) == false)
            {
                throw new ArgumentException(Properties.Resources.FrameDataTypeIsNotSupported, "valueArg");
            }
            Source formula = new Source(valueArg.ToFormula());
            return this.Add(name, formula);
        }

        //
        // Helper - we can handle simple and vectors of those types of values.
        // If it's any other type of value (particularly things that are
        // complex, we can't create a formula out of it
        //
        private static bool CanBeConvertedToFormula(Value valueArg)
        {
            if (valueArg == null)
            {
                // If no value, default to Empty
                valueArg = new Value();
            }
            if (valueArg.DataType == DataType.Frame)
            {
                return false;
            }
            if (valueArg.DataType == DataType.List)
            {
                Value[] values = (Value[])valueArg;
                foreach (Value v in values)
                {
                    if (CanBeConvertedToFormula(v) == false)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
