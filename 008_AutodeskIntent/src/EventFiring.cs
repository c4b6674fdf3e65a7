using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Raises the model events on behalf of the API object that registered itself at construction.
    /// </summary>
    internal static class EventFiring
    {
        /// <summary>
        /// The API object, the sender of every event; set by its constructor.
        /// </summary>
        internal static IntentAPI IntentAPI { get; set; }

        /// <summary>
        /// Calls the handler, if any; returns whether there was one. Once the API is initialized
        /// this forwards to IntentAPI.FireEvent; before that the registered object is the sender.
        /// </summary>
        internal static bool FireEvent<TEventArgs>(EventHandler<TEventArgs> handler, TEventArgs args)
            where TEventArgs : EventArgs
        {
            if (Autodesk.Intent.IntentAPI.Initialized)
            {
                return Autodesk.Intent.IntentAPI.FireEvent(handler, args);
            }
            if (handler == null)
            {
                return false;
            }
            handler(IntentAPI, args);
            return true;
        }
    }
}
