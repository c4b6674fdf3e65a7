using System;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// Raises an event through a copy of its delegate, doing nothing when nobody subscribed.
    /// </summary>
    public static class EventUtil
    {
        public static void RaiseEvent<TSender, TArgs>(EventHandler<TArgs> handler, TSender sender, TArgs e) where TArgs : EventArgs
        {
            if (handler != null)
                handler(sender, e);
        }

        public static void RaiseEvent(EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
                handler(sender, e);
        }
    }
}
