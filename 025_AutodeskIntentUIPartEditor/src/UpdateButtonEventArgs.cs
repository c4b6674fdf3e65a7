/*
 * Event arguments carrying one boolean, set in the constructor and read-only afterward.
 */
using System;

namespace Autodesk.Intent.UI.PartEditor
{
    public class UpdateButtonEventArgs : EventArgs
    {
        public UpdateButtonEventArgs(bool enabled)
        {
            Enabled = enabled;
        }
        public bool Enabled { get; private set; }
    }
}
