using System;

using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// Contains data available to handlers for Undo events related to clearing.
    /// </summary>
    public sealed class UndoTimingArgs : EventArgs, ITimingArgs
    {
        /// <summary>
        /// Returns a value indicating the timing of the current notification.
        /// </summary>
        public bool BeforeOrAfter { get; private set; }

        /// <summary>
        /// True means the event fires before the action, and false means after it.
        /// </summary>
        internal UndoTimingArgs(bool beforeOrAfter)
        {
            this.BeforeOrAfter = beforeOrAfter;
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>The localized word BEFORE if BeforeOrAfter == true, otherwise AFTER.</returns>
        public override string ToString()
        {
            return this.BeforeOrAfter ? Properties.Resources.Before : Properties.Resources.After;
        }
    }
}
