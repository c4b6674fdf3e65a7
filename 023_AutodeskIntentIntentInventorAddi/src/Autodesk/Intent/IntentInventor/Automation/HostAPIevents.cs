/*
 * Raises the before-load and after-load notifications for a model container through
 * IHostAPIEvents. FireBeforeModelLoadEvent hands handlers a cancellable argument and returns true
 * unless one of them asked to cancel. FireAfterModelLoadEvent then reports the outcome with the
 * container string. Both events are declared as plain EventHandler, so subscribers cast the
 * EventArgs to these sealed types.
 */
using System;

namespace Autodesk.Intent.IntentInventor.Automation
{
    /// <summary>
    /// Cancel comes from CancelEventArgs and starts false, so a load is vetoed only if a handler
    /// sets it to true.
    /// </summary>
    public sealed class BeforeModelLoadEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// Disallow default contructor
        /// </summary>
        private BeforeModelLoadEventArgs() { }

        /// <summary>
        /// Simple construtor
        /// </summary>
        internal BeforeModelLoadEventArgs(string modelContainer)
        {
            this.ModelContainer = modelContainer;
        }

        public string ModelContainer { get; private set; }
    }

    /// <summary>
    /// The Success flag carries the outcome of the load, so a failed load can be reported through
    /// this event as well.
    /// </summary>
    public sealed class AfterModelLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Disallow default contructor
        /// </summary>
        private AfterModelLoadEventArgs() { }

        /// <summary>
        /// Simple construtor
        /// </summary>
        internal AfterModelLoadEventArgs(bool success, string modelContainer)
        {
            this.Success = success;
            this.ModelContainer = modelContainer;
        }

        public bool Success { get; private set; }
        public string ModelContainer { get; private set; }
    }

    /// <summary>
    /// Integrator Automation interface for notification of model load
    /// </summary>
    internal sealed class HostAPIEvents : IHostAPIEvents
    {
        internal HostAPIEvents()
        {
        }

        #region IHostAPIEvents Members

        /// <summary>
        /// Handlers receive EventArgs and must cast it to the matching args type to read
        /// ModelContainer, Success or Cancel.
        /// </summary>
        public event EventHandler BeforeModelLoad;
        public event EventHandler AfterModelLoad;

        internal bool FireBeforeModelLoadEvent(string modelContainer)
        {
            BeforeModelLoadEventArgs e = new BeforeModelLoadEventArgs(modelContainer);
            IntentAPI.FireEvent(this.BeforeModelLoad, e);
            // Handlers share the single args object e, so the result is false only when Cancel is
            // still true once FireEvent returns.
            return !e.Cancel;
        }

        internal void FireAfterModelLoadEvent(bool success, string modelContainer)
        {
            IntentAPI.FireEvent(this.AfterModelLoad, new AfterModelLoadEventArgs(success, modelContainer));
        }
        #endregion
    }
}
