using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Evaluator class is implement some methods to evaluate a <see cref="Source"/> in <see cref="Part"/> under <see cref="Model"/>. 
    /// </summary>
    public sealed class Evaluator
    {
        /// <summary>
        /// Internal so that only the API hands out instances; the stack settings live in DFKWrapper
        /// and are shared, not per instance.
        /// </summary>
        internal Evaluator() { }

        /// <summary>
        /// Gets or sets the size of each data buffer in the data stack.
        /// </summary>
        public int DataStackIncrement
        {
            get
            {
                return DFKWrapper.DataStackIncrement;
            }
            set
            {
                // Passed straight to the kernel with no range check here.
                DFKWrapper.DataStackIncrement = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of data values that a DataStack can hold.
        /// </summary>
        public int DataStackSize
        {
            get
            {
                return DFKWrapper.DataStackSize;
            }
            set
            {
                DFKWrapper.DataStackSize = value;
            }
        }

        /// <summary>
        /// Delegates to the part, so the result depends on that part's context in its model.
        /// </summary>
        internal Value EvaluateExpression(Part part, Source source)
        {
            return part.EvaluateExpression(source);
        }

        public override string ToString()
        {
            return string.Format(Resources.Dss0Dsi1, DataStackSize, DataStackIncrement);
        }
    }
}
