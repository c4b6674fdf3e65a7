using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Provides access to the public properties of a parameter.
    /// </summary>
    public sealed class Parameter
    {
        private readonly string _name;
        private Source _formulaSource;

        /// <summary>
        /// The kernel formula is wrapped once here and is not read again later.
        /// </summary>
        internal Parameter(Kernel.Parameter kernelParameter) :
            this(kernelParameter.Name, new Source(kernelParameter.Formula))
        {
        }

        internal Parameter(string name, Source formula)
        {
            // The name is checked before any field is set, so an invalid name never yields an
            // object.
            IntentAPI.Instance.Utilities.VerifyValidParameterName(name);
            _name = name;
            _formulaSource = formula;
        }

        /// <summary>
        /// Gets the parameter's internal name.
        /// </summary>
        /// <remarks>
        /// This value is used to uniquely identify the object within Intent.
        /// </remarks>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets or sets the parameter's formula.
        /// </summary>
        public Source Formula
        {
            // The setter changes only this object's copy of the formula; nothing here writes it to
            // the kernel.
            set { _formulaSource = value; }
            get { return _formulaSource; }
        }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        /// <returns>The name of the parameter.</returns>
        /// <seealso cref="Autodesk.Intent.Parameter.Name"/>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
