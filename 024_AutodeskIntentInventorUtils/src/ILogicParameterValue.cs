using System;

using Autodesk.Intent;

namespace Autodesk.Intent.InventorUtils
{
    /// <summary>
    /// Helper for Intent value objects used as inputs in Intent Library, see IL_IntentValue() in IL_IntentValue.cpp.
    /// </summary>
    [System.CLSCompliant(true)]
    public class ILogicParameterValue
    {
        #region Constructor

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="val"></param>
        public ILogicParameterValue(object val)
        {
            Value = Autodesk.Intent.Value.ValueFromObject(val);
            ObjectValue = val;

            // The result is discarded, so an unsupported value does not stop construction; only a
            // null conversion result throws here.
            IsSupportedValue(Value);
            
        }
     
        #endregion

        #region Methods

        /// <summary>
        /// Validation helper function.
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns>True if the specified type is supported by Intent Library (IL_IntentValue() in IL_IntentValue.cpp).</returns>
        public static bool IsSupportedValue(Autodesk.Intent.Value aValue)
        {
            if (aValue == null)
                throw new ArgumentNullException("aValue");

            // Anything that converts to a quantity is accepted, including types other than Text
            // and Logical.
            if (aValue.CanConvertTo(DataType.Number))
                return true;
            
            if (aValue.DataType == DataType.String ) return true;
            if (aValue.DataType == DataType.Boolean) return true;

            // Every other data type, such as lists, is reported as unsupported.
            return false;

        }

        public override string ToString()
        {
            return Value.ToString();
        }

        #endregion

        #region Properties

        public Autodesk.Intent.Value Value
        {
            get;
            private set;
        }


        private object ObjectValue { get; set; }


        #endregion
    }
}
