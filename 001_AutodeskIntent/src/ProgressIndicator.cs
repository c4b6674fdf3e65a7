using System;
using Autodesk.Intent;

namespace Autodesk.Intent
{
    /// <summary>
    /// To create a configurabale progress indicator, first subclass this class
    /// </summary>
    /// <remarks>
    /// It follows the render events of the model and reports the render progress
    /// while render progress is enabled in the options.
    /// </remarks>
    public abstract class ProgressIndicator
    {
        /// <summary>
        /// Hook to override to start the progress indicator
        /// </summary>
        public abstract void OnStart();

        /// <summary>
        /// Hook to override to update to the progress indicator
        /// </summary>
        public abstract void OnProgress(long curValue, long maxValue);

        /// <summary>
        /// Hook to override to stop the progress indicator
        /// </summary>
        public abstract void OnEnd();

        /// <summary>
        /// Protected constructor for ProgressIndicator
        /// </summary>
        protected ProgressIndicator()
        {
            // Must subscribe to ModelEvents
            IntentAPI.Instance.ModelEvents.BeforeRender += new EventHandler<BeforeModelRenderArgs>(ModelEvents_BeforeRender);
            // The handlers are subscribed in the base constructor and never removed, so every
            // instance stays subscribed for the life of the IntentAPI instance.
            IntentAPI.Instance.ModelEvents.ModelRenderProgress += new EventHandler<ModelRenderProgressEventArgs>(ModelEvents_ModelRenderProgress);
            IntentAPI.Instance.ModelEvents.AfterRender += new EventHandler<AfterModelRenderedArgs>(ModelEvents_AfterRender);
        }

        /// <summary>
        /// The time the render started
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Event handler, it will end up calling OnStart() starting up a progress indicator
        /// </summary>
        private void ModelEvents_BeforeRender(object sender, BeforeModelRenderArgs e)
        {
            // The option is checked again in each handler; turning it on or off during a render
            // can lead to unmatched start and end calls.
            if (IntentAPI.Instance.Options.IsRenderProgressEnabled == true)
            {
                // StartTime is set only when progress is enabled, so it keeps its old value
                // otherwise.
                StartTime = DateTime.Now;
                OnStart();
            }
        }

        /// <summary>
        /// Event handler, it will end up calling OnProgress() providing new progress information
        /// to the progress indicator itself
        /// </summary>
        private void ModelEvents_ModelRenderProgress(object sender, ModelRenderProgressEventArgs e)
        {
            if (IntentAPI.Instance.Options.IsRenderProgressEnabled == true)
            {
                // Values come straight from the event; a maximum of zero is passed on unchanged.
                OnProgress(e.CurrentValue, e.MaximumValue);
            }
        }

        /// <summary>
        /// Event handler, it will end up calling OnEnd() which will stop progress from being
        /// displayed
        /// </summary>
        private void ModelEvents_AfterRender(object sender, AfterModelRenderedArgs e)
        {
            if (IntentAPI.Instance.Options.IsRenderProgressEnabled == true)
            {
                // OnEnd is called whether the render succeeded or failed.
                OnEnd();
            }
        }
    }
}
