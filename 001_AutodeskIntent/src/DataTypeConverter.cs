/*
 * Translates type tags between the kernel's DataType enum and the public DataType enum by matching
 * members by name, and renders a public tag as text. FromIntent and ToIntent are inverses for the
 * fourteen members that both switches list. Anything else becomes NoValue in either direction, so
 * a caller cannot tell a failed mapping from a real NoValue.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Intent
{
    static class DataTypeConverter
    {
        /// <summary>
        /// Convert from Kernel data type to .NET data type
        /// </summary>
        internal static DataType FromIntent(Autodesk.Intent.Kernel.DataType kernelDataType)
        {
            // Mapping goes by member name, not by numeric value, so the public enum's numbers (Any
            // = -1, the others powers of two) do not have to equal the kernel's.
            switch (kernelDataType)
            {
                case Kernel.DataType.NoValue:
                    return DataType.NoValue;
                case Kernel.DataType.Any:
                    return DataType.Any;
                case Kernel.DataType.Boolean:
                    return DataType.Boolean;
                case Kernel.DataType.Integer:
                    return DataType.Integer;
                case Kernel.DataType.Frame:
                    return DataType.Frame;
                case Kernel.DataType.List:
                    return DataType.List;
                case Kernel.DataType.Name:
                    return DataType.Name;
                case Kernel.DataType.Number:
                    return DataType.Number;
                case Kernel.DataType.Part:
                    return DataType.Part;
                case Kernel.DataType.Point:
                    return DataType.Point;
                case Kernel.DataType.String:
                    return DataType.String;
                case Kernel.DataType.User:
                    return DataType.User;
                case Kernel.DataType.Vector:
                    return DataType.Vector;
                // Object is mapped from the kernel here, and ToIntent maps it back, so
                // Object round-trips.
                case Kernel.DataType.Object:
                    return DataType.Object;
                // A kernel value with no public counterpart is reported as NoValue instead of
                // raising an error, so callers always get a valid tag, though an empty one.
                default:
                    return DataType.NoValue;
            }
        }

        /// <summary>
        /// Convert from .NET data type to Kernel data type
        /// </summary>
        internal static Autodesk.Intent.Kernel.DataType ToIntent(DataType dataType)
        {
            // Design, World and Symbol are in the public enum but have no case here, so
            // ToIntent(DataType.Design) falls out of the switch and returns
            // Kernel.DataType.NoValue, as does a cast integer such as (DataType)3.
            switch (dataType)
            {
                case DataType.NoValue:
                    return Kernel.DataType.NoValue;
                case DataType.Any:
                    return Kernel.DataType.Any;
                case DataType.Boolean:
                    return Kernel.DataType.Boolean;
                case DataType.Integer:
                    return Kernel.DataType.Integer;
                case DataType.Frame:
                    return Kernel.DataType.Frame;
                case DataType.List:
                    return Kernel.DataType.List;
                case DataType.Name:
                    return Kernel.DataType.Name;
                case DataType.Number:
                    return Kernel.DataType.Number;
                case DataType.Part:
                    return Kernel.DataType.Part;
                case DataType.Point:
                    return Kernel.DataType.Point;
                case DataType.String:
                    return Kernel.DataType.String;
                case DataType.User:
                    return Kernel.DataType.User;
                case DataType.Vector:
                    return Kernel.DataType.Vector;
                case DataType.Object:
                    return Kernel.DataType.Object;
            }

            // Reached for any value outside the listed members, since the enum can
            // hold any integer by casting.
            return Kernel.DataType.NoValue;
        }

        /// <summary>
        /// Convert from .NET DataType to string value
        /// </summary>
        internal static string DataTypeString(DataType dataType)
        {
            // Uses the enum's own name formatting: DataType.Point gives "Point", Any gives "Any",
            // and an undefined value such as (DataType)3 gives "3", since the enum has no Flags
            // attribute.
            return dataType.ToString();
        }
    }
}
