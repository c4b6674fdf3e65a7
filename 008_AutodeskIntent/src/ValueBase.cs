namespace Autodesk.Intent
{
    /// <summary>
    /// An Intent value: its data type and the object that holds the data (a boxed number, a
    /// string, a Point, a Part, a list of values, ...). A new value is NoValue.
    /// </summary>
    public class ValueBase
    {
        /// <summary>
        /// The Intent type of the value.
        /// </summary>
        public DataType DataType { get; set; }

        /// <summary>
        /// The data; for a List value, the list of its element values.
        /// </summary>
        public object AnObject { get; set; }

        /// <summary>
        /// True when the value is held by the kernel (a Design, Part or World value in a cached
        /// list), so it is not released with the list.
        /// </summary>
        public bool IsOwned { get; set; }
    }
}
