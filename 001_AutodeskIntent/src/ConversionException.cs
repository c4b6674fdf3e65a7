using System;
using Autodesk.Intent.Exceptions;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Exception raised when a value cannot be converted between a .NET type and a <see cref="DataType"/>
    /// </summary>
    public sealed class ConversionException : IntentException
    {
        # region -- Private constants/fields --

        /// <summary>
        /// Exactly one of the two fields describes the source of the failed conversion and the
        /// other the destination; which is which depends on the constructor used.
        /// </summary>
        private Type _Type;
        private DataType _DataType;
        #endregion

        # region -- Ctors --
        /// <summary>
        /// create a new <see cref="ConversionException"/>, with contextual info
        /// <param name="from">the source of the conversion error</param>
        /// <param name="to">the attempted destination of the conversion error</param>
        /// </summary>
        internal ConversionException(DataType from, Type to) : base(ExceptionCategory.Conversion, GetErrorString(from, to))
        {
            // Kernel-to-.NET direction: the DataType is the source and the Type the destination,
            // so the message reads "DataType to Type".
            _DataType = from;
            _Type = to;
        }

        /// <summary>
        /// create a new <see cref="ConversionException"/>, with contextual info
        /// <param name="from">the source of the conversion error</param>
        /// <param name="to">the attempted destination of the conversion error</param>
        /// </summary>
        internal ConversionException(Type from, DataType to) : base(ExceptionCategory.Conversion, GetErrorString(from, to))
        {
            // .NET-to-kernel direction: the fields are filled from the opposite arguments so each
            // property keeps holding the same kind of type whichever way the conversion ran.
            _DataType = to;
            _Type = from;
        }
        #endregion

        # region -- Public members --
        /// <summary>
        /// The .NET Type which could not be converted
        /// </summary>
        public Type ArgumentOfType
        {
            get { return _Type; }
        }

        /// <summary>
        /// The DataType which could not be converted
        /// </summary>
        public DataType ArgumentOfDataType
        {
            get { return _DataType; }
        }
        #endregion

        # region -- Private members --
        /// <summary>
        /// Build the error message from the names of both types
        /// </summary>
        private static string GetErrorString(DataType t1, Type t2)
        {
            // DataType is an enum, so ToString gives the member name, such as "Integer", while
            // Type.Name gives the short class name without namespace.
            return GetErrorString(t1.ToString(), t2.Name);
        }
        private static string GetErrorString(Type t1, DataType t2)
        {
            return GetErrorString(t1.Name, t2.ToString());
        }

        /// <summary>
        /// Use resources to retrieve localized error message
        /// </summary>
        private static string GetErrorString(string s1, string s2)
        {
            // The resource string takes two placeholders, {0} for the source name and {1} for the
            // destination name, in that order.
            return string.Format(Resources.CannotConvertFrom0To1, s1, s2);
        }
        #endregion
    }
}
