using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Data of the <see cref="ModelEvents.UnbindNotify"/> event. The collection is cleared once
    /// the handlers return, so they read it during the call.
    /// </summary>
    public class UnbindNotifyEventArgs : EventArgs
    {
        public UnbindNotifyEventArgs(UnboundSlotCollection slots)
        {
            Slots = slots;
        }

        /// <summary>The slots unbound since the last notification.</summary>
        public UnboundSlotCollection Slots { get; private set; }
    }
}
