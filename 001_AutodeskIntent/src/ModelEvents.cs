using System;

namespace Autodesk.Intent
{
    /// <summary>
    /// Container for <see cref="IntentModel"/> events
    /// </summary>
    public sealed class ModelEvents
    {
        // no external construction
        internal ModelEvents()
        {
        }

        /// <summary>
        /// Fires before a rule is evaluated
        /// </summary>
        public event EventHandler<BeforeModelRenderArgs> BeforeRender;

        internal void FireBeforeRender(string refString)
        {
            BeforeModelRenderArgs e = new BeforeModelRenderArgs(refString);
            // The event field is read here and passed as a delegate, so handlers added or removed
            // during dispatch do not affect this call.
            IntentAPI.FireEvent(BeforeRender, e);
        }

        /// <summary>
        /// Fires after a rule is evaluated
        /// </summary>
        public event EventHandler<AfterModelRenderedArgs> AfterRender;
        internal void FireAfterRender(bool success, string refString)
        {
            AfterModelRenderedArgs e =
                new AfterModelRenderedArgs(success, refString);
            IntentAPI.FireEvent(AfterRender, e);
        }

        /// <summary>
        /// Fires before a all rules are evaluated as a result of a single refstring changed
        /// </summary>
        public event EventHandler<BeforeModelRenderArgs> BeforeModelReset;
        internal void FireBeforeModelReset()
        {
            // Reset covers the whole model, so the ref string is left empty rather than naming a
            // rule.
            BeforeModelRenderArgs e = new BeforeModelRenderArgs(string.Empty);
            IntentAPI.FireEvent(BeforeModelReset, e);
        }

        /// <summary>
        /// Fires after all rules have been evaluated as a result of a refstring being set
        /// </summary>
        public event EventHandler<AfterModelRenderedArgs> AfterModelReset;
        internal void FireAfterModelReset(bool success)
        {
            AfterModelRenderedArgs e =
                new AfterModelRenderedArgs(success,
                    string.Empty);
            // Reuses the render args type with an empty ref string; only Success carries
            // information for a reset.
            IntentAPI.FireEvent(AfterModelReset, e);
        }

        /// <summary>
        /// Fires when a model is modified
        /// </summary>
        public event EventHandler<ModelModifiedEventArgs> ModelModified;
        internal void FireModelModified(bool isModified)
        {
            ModelModifiedEventArgs e =
                new ModelModifiedEventArgs(isModified);
            IntentAPI.FireEvent(ModelModified, e);
        }

        /// <summary>
        /// Model render progress event
        /// </summary>
        public event EventHandler<ModelRenderProgressEventArgs>
            ModelRenderProgress;
        internal void FireModelRenderProgress(long curStep,
            long maxSteps)
        {
            ModelRenderProgressEventArgs e =
                new ModelRenderProgressEventArgs(curStep, maxSteps);
            // One args object is built per progress step, so a high step count creates as many
            // short-lived objects.
            IntentAPI.FireEvent(ModelRenderProgress, e);
        }
    }
}
