using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// A rule value that the kernel has unbound: the ref chain of the rule and its last value.
    /// </summary>
    public sealed class UnboundSlot
    {
        public UnboundSlot(TokenIDList chain, object value)
        {
            Chain = chain;
            Value = value;
        }

        /// <summary>The ref chain of the part followed by the rule name.</summary>
        public TokenIDList Chain { get; private set; }

        /// <summary>The value the rule had before it was unbound.</summary>
        public object Value { get; private set; }
    }
}
