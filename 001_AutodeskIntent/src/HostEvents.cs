/*
 * Lets code in the assembly announce standard library names: RaiseStandardLibraries wraps the list
 * in StandardLibrariesEventArgs and passes it, with the StandardLibraries handlers, to
 * IntentAPI.FireEvent.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Intent
{
    internal class HostEvents
    {
        internal event EventHandler<StandardLibrariesEventArgs>
            StandardLibraries;

        internal void RaiseStandardLibraries(List<string> libs)
        {
            IntentAPI.FireEvent(this.StandardLibraries,
                new StandardLibrariesEventArgs(libs));
        }
    }

    /// <summary>
    /// The event argument class registered for standard libraries
    /// </summary>
    public class StandardLibrariesEventArgs : EventArgs
    {
        private readonly List<string> _libraries;

        internal StandardLibrariesEventArgs(List<string> libs)
        {
            // Stores the caller's list reference, not a copy, so a handler that edits Libraries
            // changes the raiser's list.
            _libraries = libs;
        }

        internal List<string> Libraries { get { return _libraries; } }
    }
}
