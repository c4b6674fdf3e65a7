namespace Autodesk.Intent
{
    /// <summary>
    /// Turns Intent values, given as plain .NET objects, into text for code outside the kernel.
    /// </summary>
    public interface IExternalFormatter
    {
        /// <summary>The Intent formula of the value.</summary>
        string ToFormula(object intentValue);

        /// <summary>The display text of the value.</summary>
        string ToString(object intentValue);
    }
}
