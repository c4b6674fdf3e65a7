using System;
using Autodesk.Intent;

namespace Autodesk.Intent.Common.UI
{
    /// <summary>
    /// Args that are passed in the SiteEvaluated events.
    /// </summary>
    public class EvaluatedEventArgs : EventArgs
    {
        /// <summary>
        /// Only this assembly can create these, and handlers cannot change Success.
        /// </summary>
        internal EvaluatedEventArgs(bool success)
        {
            Success = success;
        }

        /// <summary>
        /// True if the site evaluation was successful, otherwise false.
        /// </summary>
        public bool Success { get; private set; }
    }
}
