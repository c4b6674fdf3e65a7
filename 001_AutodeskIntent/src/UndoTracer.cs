using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Traces undo operations, when switch set
    /// </summary>
    /// <remarks>
    /// Prints to the System diagnostic trace.
    /// </remarks>
    internal class UndoTracer : IDisposable
    {
        /// <summary>
        /// Use this to turn on / off undo tracing.
        /// </summary>
        private static bool _Tracing = false;

        /// <summary>
        /// When this instance is disposed, _Operation is printed to the diagnostic trace.
        /// </summary>
        private string _Operation;

        /// <summary>
        /// Whether this instance has already been disposed
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Traces the incoming operation when the switch is on
        /// </summary>
        /// <param name="operation">What method is being called at this moment</param>
        internal UndoTracer(string operation)
        {
            // The "Before" trace is written in the constructor; the matching "After" trace comes
            // from Dispose, so use it in a using block.
            _Operation = operation;
            TraceUndoStacks("Before " + operation);
        }

        /// <summary>
        /// Prints the contents of the undo stack to the trace listeners
        /// </summary>
        private void TraceUndoStacks(string operation)
        {
            // Tracing is off unless _Tracing is changed, so undo operations cost no trace output
            // by default.
            if (_Tracing)
            {
                Trace.WriteLine("\n\nTraceUndoStacks: " + operation + ":\n");
                Trace.WriteLine(DFKWrapper.UndoStatus);
            }
        }


        /// <summary>
        /// Traces the incoming operation when using a using statement
        /// </summary>
        public void Dispose()
        {
            // Repeated Dispose calls write the "After" trace only once.
            if (!disposed)
            {
                TraceUndoStacks("After " + _Operation);
                GC.SuppressFinalize(this);

                this.disposed = true;
            }
        }
    }
}
