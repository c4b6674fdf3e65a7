#region Using Statements

using System;

#endregion

#region Namespaces

namespace Autodesk.Intent.InventorUtils
{
    /// <summary>
    /// The changes may come from somewhere else including hosted CAD. Need special care to
    /// handle working with Inventor UI
    /// </summary>
    public static class EventsHandling
    {
        /// <summary>
        /// A single global flag that event handlers can read to skip their work while it is true.
        /// </summary>
        public static bool Suspended { get; private set; }

        /// <summary>
        /// Dispose always resets the flag to false instead of restoring the prior value, so a
        /// nested section clears it for the outer one.
        /// </summary>
        public class SuspendedSection : IDisposable
        {
            public SuspendedSection()
            {
                EventsHandling.Suspended = true;
            }

            public void Dispose()
            {
                EventsHandling.Suspended = false;
            }
        }
    }
}
#endregion
