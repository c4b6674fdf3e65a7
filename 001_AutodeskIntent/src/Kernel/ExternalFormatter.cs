using Autodesk.Intent;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// Formatter to external (non Intent) code.  
    /// </summary>
    /// <remarks>
    /// Internal code uses <see cref="Value"/>, as does the Kernel.  For compatibility with these, this formatter
    /// only implements <see cref="IExternalFormatter"/>.  By doing this, external code 
    /// (known by the SDK as "foreign" code) such as .NET constructs which don't expect to see a
    /// <see cref="Value"/> construct.
    /// </remarks>
    internal class ExternalFormatter : IExternalFormatter
    {
        /// <summary>
        /// Returns the Intent formula for the object.
        /// </summary>
        /// <param name="intentValue">An object which is of an Intent built in type, or is
        ///     <see cref="IValue"/>, or is IntentEnum, or is IntentNull.</param>
        /// <returns>Intent Formula for the value.</returns>
        public string ToFormula(object intentValue)
        {
            // Every input is converted to a Value first, so callers can pass plain .NET objects
            // and get back Intent formulas.
            return RetrieveValue(intentValue).ToFormula();
        }

        /// <summary>
        /// Returns the string representation of given value.
        /// </summary>
        /// <param name="intentValue">An object which is of an Intent built in type, or is
        ///     <see cref="IValue"/>, or is IntentEnum, or is IntentNull.</param>
        /// <returns>The string representation of given value.</returns>
        public string ToString(object intentValue)
        {
            // Uses the Value's string form, not the object's own ToString.
            return RetrieveValue(intentValue).ToString();
        }

        /// <summary>
        /// Helper method to retrieve the <see cref="Value"/> from an input.
        /// </summary>
        /// <param name="obj">An object which is of an Intent built in type, or is
        ///     <see cref="IValue"/>, or is IntentEnum, or is IntentNull.</param>
        /// <returns>The <see cref="Value"/> representing the Intent built in type.</returns>
        private static Value RetrieveValue(object obj)
        {
            // Any object Value.ValueFromObject cannot convert makes both public methods fail here.
            return Value.ValueFromObject(obj);
        }
    }
}
