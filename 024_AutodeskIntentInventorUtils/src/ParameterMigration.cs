namespace Autodesk.Intent.InventorUtils
{
    using System;
    using Inventor;

    /// <summary>
    /// Parameter CC Utilities
    /// </summary>
    public static class ParameterMigration
    {
        /// <summary>
        /// Gets the value of the parameter as an object.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>the object</returns>
        /// <exception cref="System.ArgumentNullException">if parameter is null.</exception>
        public static ILogicParameterValue GetValueAsObject(Parameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");

            // The raw COM value is wrapped as it comes, with no unit conversion.
            return new ILogicParameterValue(parameter.Value);
        }

        /// <summary>
        /// Gets the Inventor model parameter's value as a double.
        /// </summary>
        /// <param name="parameter">the model parameter.</param>
        /// <returns>double</returns>
        /// <exception cref="System.ArgumentNullException">if parameter is null.</exception>
        public static double GetValue(this Parameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");

            // This cast throws if the parameter's value is not a double, for example text or
            // boolean parameters.
            return (double)parameter.Value;
        }

        /// <summary>
        /// Sets the Inventor model parameter's value.
        /// </summary>
        /// <param name="parameter">The model parameter.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">if parameter is null.</exception>
        public static void SetValue(Parameter parameter, double value)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");

            parameter.Value = value;
        }

        /// <summary>
        /// Gets the Inventor parameter's equivalent units value as a dynamic (COM).
        /// </summary>
        /// <param name="uom">The UOM.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="parameterUnits">The parameter units.</param>
        /// <returns></returns>
        public static ILogicParameterValue GetValueFromExpression(UnitsOfMeasure uom, string expression, string parameterUnits)
        {
            // The value is worked out in the given parameter units by the document's units of
            // measure; uom is not checked for null.
            return new ILogicParameterValue(uom.GetValueFromExpression(expression, parameterUnits));
        }
    }
}
