using System;

namespace Autodesk.Intent
{
    #region ModelEvents

    /// <summary>
    /// Singleton class to retrieve the event model
    /// </summary>
    public sealed class ModelEvents
    {
        /// <summary>
        /// Event that is fired before the model is loaded, reloaded, or reset.
        /// </summary>
        public event EventHandler<BeforeModelRenderArgs> BeforeRender;

        /// <summary>
        /// Event that is fired after the model is loaded, reloaded, reset, or there has been an attempt.
        /// </summary>
        public event EventHandler<AfterModelRenderedArgs> AfterRender;

        /// <summary>
        /// Event that is called before the actual model itself is closed
        /// </summary>
        public event EventHandler<BeforeModelRenderArgs> BeforeModelReset;

        /// <summary>
        /// Event that is called after the actual model itself is closed
        /// </summary>
        public event EventHandler<AfterModelRenderedArgs> AfterModelReset;

        /// <summary>
        /// Event that is called whenever the model is modified.
        /// </summary>
        public event EventHandler<ModelModifiedEventArgs> ModelModified;

        /// <summary>
        /// Event that is called to indicate model render progress
        /// </summary>
        public event EventHandler<ModelRenderProgressEventArgs> ModelRenderProgress;

        /// <summary>
        /// Event that is called whenever a previously bound notification object is collected.
        /// </summary>
        public event EventHandler<UnbindNotifyEventArgs> UnbindNotify;

        /// <summary>
        /// Flag to enable/disable the firing of UnBindNotify events.
        /// </summary>
        private bool _IsUnboundNotifyEnabled;

        private static ModelEvents _Instance;

        /// <summary>
        /// Default constructor for the ModelEvents class.
        /// </summary>
        private ModelEvents()
        {
            // Assigned through the property, not the field, so construction also runs the flush of
            // UnboundSlotCollection.Instance. No client can have subscribed yet, so any slots
            // already pending are cleared with no handler raised.
            IsUnboundNotifyEnabled = true;
        }

        /// <summary>
        /// Gets the singleton instance of ModelEvents
        /// </summary>
        public static ModelEvents Instance
        {
            get
            {
                // The single instance is created on first access, not at type load.
                if (_Instance == null)
                {
                    _Instance = new ModelEvents();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Called by overridden OnBeforeRender, registers that the model is about to be rendered.
        /// </summary>
        /// <param name="refString">The reference string that caused the event.</param>
        internal void FireBeforeRender(String refString)
        {
            EventFiring.FireEvent(BeforeRender, new BeforeModelRenderArgs(refString));
        }

        /// <summary>
        /// Called by overridden OnAfterRender, registers that the model is rendered.
        /// </summary>
        /// <param name="success">Was the render successful</param>
        /// <param name="refString">The reference string that caused the event.</param>
        internal void FireAfterRender(bool success, String refString)
        {
            EventFiring.FireEvent(AfterRender, new AfterModelRenderedArgs(success, refString));
        }

        /// <summary>
        /// Called whenever the model is reset, registers that the model is about to be reset.
        /// </summary>
        internal void FireBeforeModelReset()
        {
            // A reset is not caused by a reference, so an empty reference string is passed.
            EventFiring.FireEvent(BeforeModelReset, new BeforeModelRenderArgs(String.Empty));
        }

        /// <summary>
        /// Called whenever the model is reset, registers that the model is reset.
        /// </summary>
        /// <param name="success">Was the render successful</param>
        internal void FireAfterModelReset(bool success)
        {
            // As with the before-reset notice, the reference string is always empty here.
            EventFiring.FireEvent(AfterModelReset, new AfterModelRenderedArgs(success, String.Empty));
        }

        /// <summary>
        /// Called whenever the model changes, registers that the model is about to change.
        /// </summary>
        /// <param name="isModified">Was the modification successful</param>
        internal void FireModelModified(bool isModified)
        {
            EventFiring.FireEvent(ModelModified, new ModelModifiedEventArgs(isModified));
        }

        /// <summary>
        /// Called by event model, registers that the model rendering progress.
        /// </summary>
        /// <param name="curStep">Current render step.</param>
        /// <param name="maxSteps">Max render steps.</param>
        internal void FireModelRenderProgress(long curStep, long maxSteps)
        {
            EventFiring.FireEvent(ModelRenderProgress, new ModelRenderProgressEventArgs(curStep, maxSteps));
        }

        /// <summary>
        /// Called when an UnboundSlotCollection is destroyed by the modeler.  Alerts client code
        /// that previously bound notification objects are no longer valid.
        /// </summary>
        public void FireUnbindNotify(UnboundSlotCollection slotCollection)
        {
            // An empty collection raises nothing. While disabled, slots are neither reported nor
            // cleared, so they stay pending until the flag is turned back on.
            if (IsUnboundNotifyEnabled && slotCollection.Count > 0)
            {
                EventFiring.FireEvent<UnbindNotifyEventArgs>(UnbindNotify, new UnbindNotifyEventArgs(slotCollection));
                // Cleared only after the event has been raised, so handlers run before the slots
                // are dropped and the same slots are not reported twice.
                slotCollection.Clear();
            }
        }

        /// <summary>
        /// Gets or sets a flag for firing of UnbindNotify event.
        /// </summary>
        public bool IsUnboundNotifyEnabled
        {
            get
            {
                return _IsUnboundNotifyEnabled;
            }
            set
            {
                _IsUnboundNotifyEnabled = value;
                // Turning the flag on delivers any slots queued while it was off. Setting it to
                // true when it is already true also flushes whatever is pending.
                if (value)
                {
                    FireUnbindNotify(UnboundSlotCollection.Instance);
                }
            }
        }
    }

    #endregion
}
