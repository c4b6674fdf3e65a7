using System;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// Argument for Externally callable
    /// </summary>
    public sealed class Argument
    {
        private string _Name;
        private DataType _DataType;
        private ArgumentKind _ArgumentKind;
        private string _DefaultArgumentSource;

        /// <summary>
        /// Copies fields directly, skipping the identifier check done by the Name setter.
        /// </summary>
        internal Argument(MethodFunctionArgument methodArgument)
        {
            _Name = methodArgument._Name;
            _DataType = DataTypeConverter.FromIntent(methodArgument._DataType);
            _ArgumentKind = methodArgument._ArgumentKind;
            _DefaultArgumentSource = methodArgument._DefaultArgumentSource;
        }

        /// <summary>
        /// Gets the name of this argument.
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            private set
            {
                IntentAPI.Instance.Utilities.VerifyValidIdentifier(value);
                _Name = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this argument is optional.
        /// </summary>
        public bool IsOptional
        {
            get
            {
                return _ArgumentKind == ArgumentKind.Optional;
            }
        }

        /// <summary>
        /// Gets the value type of this argument.
        /// </summary>
        public DataType ValueType
        {
            get
            {
                return _DataType;
            }
        }

        /// <summary>
        /// Gets the default argument Source.
        /// </summary>
        public Source DefaultFormula
        {
            get
            {
                // Builds a new Source on every read; the source text may be null for arguments
                // with no default.
                return new Source(_DefaultArgumentSource);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this argument is the "rest of" argument.
        /// </summary>
        public bool IsRest
        {
            get
            {
                return _ArgumentKind == ArgumentKind.Rest;
            }
        }

        /// <summary>
        /// Outputs debugging information about this object.
        /// </summary>
        /// <returns>This argument's Name</returns>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
