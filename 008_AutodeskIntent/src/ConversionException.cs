/*
 * Reports a failed conversion between a DataType and a .NET Type, in either direction. Each
 * constructor formats the two names through the CannotConvertFrom0To1 resource and keeps both
 * types for the properties. The properties hold the two types but not which one was the source.
 */
using System;
using System.Linq;
using Autodesk.IntentBase.Properties;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;


namespace Autodesk.Intent
{
    public sealed class ConversionException : IntentException
    {
        private Type _Type;
        private DataType _DataType;

        public ConversionException(DataType from, Type to)
            : base(ExceptionCategory.Conversion, GetErrorString(from, to))
        {
            _DataType = from;
            _Type = to;
        }

        public ConversionException(Type from, DataType to)
            : base(ExceptionCategory.Conversion, GetErrorString(from, to))
        {
            _DataType = to;
            _Type = from;
        }

        /// <summary>
        /// Used when only names are known; the properties then fall back to DataType.Any and
        /// typeof(Object).
        /// </summary>
        public ConversionException(string from, string to)
            : base(ExceptionCategory.Conversion, GetErrorString(from, to))
        {
            _DataType = DataType.Any;
            _Type = typeof(Object);
        }

        public Type ArgumentOfType
        {
            get { return _Type; }
        }

        public DataType ArgumentOfDataType
        {
            get { return _DataType; }
        }

        /// <summary>
        /// DataType names come from ToString and Type names from Name, so the message shows short
        /// names without namespaces.
        /// </summary>
        private static string GetErrorString(DataType t1, Type t2)
        {
            return GetErrorString(t1.ToString(), t2.Name);
        }

        private static string GetErrorString(Type t1, DataType t2)
        {
            return GetErrorString(t1.Name, t2.ToString());
        }

        private static string GetErrorString(string s1, string s2)
        {
            return String.Format(Resources.CannotConvertFrom0To1, s1, s2);
        }
    }
}
