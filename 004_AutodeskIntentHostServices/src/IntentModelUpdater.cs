using System;
using System.Windows.Forms;
using Autodesk.Intent.UI.DesignEditor;

namespace Autodesk.Intent.HostServices
{
    /// <summary>
    /// Checks the model's root design for the host; designEditorRequest tells that the design
    /// editor asked for the update.
    /// </summary>
    public delegate void ValidateRootDesignHandler(Design rootDesign, bool designEditorRequest);

    /// <summary>
    /// Brings the host's view of the model up to date after changes: it checks the root design,
    /// renders the model while model updates are enabled, reports errors through the host, and
    /// lets the host refresh its browser and buttons.
    /// </summary>
    public class IntentModelUpdater
    {
        private static IntentModelUpdater instance;

        private readonly ValidateRootDesignHandler validateRootDesign;
        private readonly Action<object> showLastError;
        private readonly MethodInvoker enableDisableButtons;
        private readonly MethodInvoker updateIntentBrowser;

        public IntentModelUpdater(ValidateRootDesignHandler validateRootDesign, Action<object> showLastError, MethodInvoker enableDisableButtons, MethodInvoker updateIntentBrowser)
        {
            this.validateRootDesign = validateRootDesign;
            this.showLastError = showLastError;
            this.enableDisableButtons = enableDisableButtons;
            this.updateIntentBrowser = updateIntentBrowser;
            ModelUpdatesEnabled = true;
        }

        /// <summary>
        /// The host's updater; the design editor's update requests go to it.
        /// </summary>
        public static IntentModelUpdater Instance
        {
            get { return instance; }
            set
            {
                if (instance != null)
                    DesignEditorDialogInstance.ModelUpdateRequested -= instance.OnDesignEditorUpdate;
                instance = value;
                if (instance != null)
                    DesignEditorDialogInstance.ModelUpdateRequested += instance.OnDesignEditorUpdate;
            }
        }

        public bool ModelUpdatesEnabled { get; private set; }

        /// <summary>
        /// Turns model updates on or off; with updateNow, turning them on updates the model at once.
        /// </summary>
        public void SetModelUpdatesEnabled(bool enabled, bool updateNow)
        {
            ModelUpdatesEnabled = enabled;
            if (enabled && updateNow)
                UpdateIntentModel(false, false);
            else if (enableDisableButtons != null)
                enableDisableButtons();
        }

        /// <summary>
        /// Optionally checks the root design, then renders the model if updates are enabled.
        /// </summary>
        public void UpdateIntentModel(bool validateRoot, bool designEditorRequest)
        {
            try
            {
                Model model = IntentAPI.Instance.ActiveModel;
                if (!model.IsEmpty)
                {
                    Design rootDesign;
                    if (validateRoot && validateRootDesign != null && IntentAPI.Instance.ActiveRoot.TryGetDesign(out rootDesign))
                        validateRootDesign(rootDesign, designEditorRequest);
                    if (ModelUpdatesEnabled)
                        model.Render();
                }
            }
            catch (IntentException ex)
            {
                if (showLastError == null)
                    throw;
                showLastError(ex);
            }
            if (updateIntentBrowser != null)
                updateIntentBrowser();
            if (enableDisableButtons != null)
                enableDisableButtons();
        }

        private void OnDesignEditorUpdate(object sender, EventArgs e)
        {
            UpdateIntentModel(true, true);
        }
    }
}
