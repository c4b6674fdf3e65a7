namespace Autodesk.Intent.Kernel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The kernel's value types; DataTypeConverter maps them to the API's DataType by name.
    /// </summary>
    public enum DataType
    {
        NoValue,
        Any,
        Boolean,
        Integer,
        Number,
        String,
        Name,
        List,
        Point,
        Vector,
        Frame,
        Part,
        Object,
        User
    }

    /// <summary>
    /// Conversions between kernel values and types and their managed forms.
    /// </summary>
    public static class Conversion
    {
        /// <summary>The formatter that turns values into text for code outside the kernel.</summary>
        public static IExternalFormatter ExternalFormatter { get; set; }

        /// <summary>The kernel data type named by a kernel type; a type the kernel doesn't name is User.</summary>
        public static DataType ConvertDataType(DF_type type)
        {
            DataType result;
            string name = new TokenID((int)NativeKernelBridge.typeToken(type)).AsString;
            return (Enum.TryParse(name, true, out result) ? result : DataType.User);
        }

        /// <summary>The managed object for a kernel value.</summary>
        public static unsafe object FromIntentValue(global::Value* value)
        {
            return Module1.ToApiObject(value);
        }

        public static unsafe object FromIntentValue(void* value)
        {
            return FromIntentValue((global::Value*)value);
        }

        /// <summary>Two numbers are equal when they differ by no more than the float precision.</summary>
        public static bool IsEqual(double a, double b)
        {
            return Math.Abs(a - b) <= Tolerance.FloatPrecision;
        }
    }

    /// <summary>The slots of a part, or the dependents of a slot.</summary>
    public class SlotVector : List<CSlot>
    {
        public SlotVector() { }
        public SlotVector(int capacity) : base(capacity) { }
        public SlotVector(IEnumerable<CSlot> slots) : base(slots) { }
    }

    /// <summary>The slots of one part by rule name token.</summary>
    public class SlotHash : Dictionary<uint, CSlot>
    {
    }

    /// <summary>The shadow (dynamic) rules of one ref chain and the chains of its children.</summary>
    internal class RulePairs : IDisposable
    {
        private ChildrenHash _Children = new ChildrenHash();

        public ChildrenHash Children { get { return _Children; } }

        public void Dispose()
        {
            _Children = new ChildrenHash();
        }
    }
}

namespace Autodesk.Intent
{
    using Autodesk.Intent.Kernel;

    /// <summary>
    /// How far the parameters supplied so far go to satisfy a design's inputs.
    /// </summary>
    public class DFKInputStatus
    {
        public enum CompletionStatus
        {
            Incomplete,
            Sufficient,
            Complete,
            Overspecified
        }

        private readonly CompletionStatus _Status;
        private readonly string[] _Remaining;

        /// <summary>Copies the kernel's input pack and frees it.</summary>
        internal unsafe DFKInputStatus(Input_Pack* pack)
        {
            _Status = (CompletionStatus)Module1.dfk_inputPackStatus(pack);
            TokenIDList remaining = new TokenIDList(Module1.dfk_inputPackRemaining(pack));
            _Remaining = remaining.ConvertAll(t => t.AsString).ToArray();
            NativeKernelBridge.inputPackFree(pack);
        }

        public CompletionStatus Status { get { return _Status; } }

        /// <summary>The parameters still to be supplied.</summary>
        public string[] GetRemainingParameters()
        {
            return _Remaining;
        }
    }
}
