using System;
using System.Windows.Forms;
using Autodesk.Intent.Common.UI;
using Autodesk.Intent.Common.UI.Controls;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.HostServices;
using Autodesk.Intent.IntentInventor.Addin.Commands;
using Autodesk.Intent.IntentInventor.Addin.UndoRedo;
using Autodesk.Intent.IntentInventor.Automation;

namespace Autodesk.Intent.IntentInventor.Addin
{
    /// <summary>
    /// The add-in's start class, which the host creates (through the starter add-in) and activates.
    /// Activate hands the host to the host library, starts the Intent session for this host (with the
    /// host library in the place of hostlib), sets up the workspace of the host's project (as it is
    /// now) and creates the buttons; Deactivate removes them, ends the session and lets the host go.
    /// </summary>
    public class TheAddin : Inventor.ApplicationAddInServer, Inventor.IRxTranslatorAddInServer2
    {
        private static InventorEvents s_events;
        private static readonly ShowLastError s_showLastError = new ShowLastError(null, null, null);

        public void Activate(Inventor.ApplicationAddInSite AddInSiteObject, bool FirstTime)
        {
            InventorUtils.ThisApplication.Initialize(AddInSiteObject.Application);
            ivhostlib.LibraryGlobals.InitializeInventorApplication(AddInSiteObject.Application);
            s_events = new InventorEvents();
            EnsureIntentInitialized();
            ivhostlib.LibraryGlobals.InitializeLibrary();
            AddinConfiguration.Update(true);
            RenderProgressIndicatorCommand.EstablishCommand();
            AddinUI.CreateButtons();
        }

        public void Deactivate()
        {
            AddinUI.DeleteButtons();
            IntentModelBrowser.SetSelectedPart(null);
            if (s_events != null)
                s_events.Dispose();
            s_events = null;
            IntentModelUpdater.Instance = null;
            ModelEvents.Instance.BeforeRender -= OnBeforeRender;
            ModelEvents.Instance.AfterRender -= OnAfterRender;
            IntentSession.DeInitialize();
            Kernel.DFKWrapper.Host.StandardLibraries -= OnStandardLibraries;
            ivhostlib.LibraryGlobals.ReleaseInventor();
            InventorUtils.ThisApplication.Deinitialize();
        }

        /// <summary>
        /// The host's commands by number are not used: the add-in's commands are its buttons.
        /// </summary>
        public void ExecuteCommand(int CommandID)
        {
        }

        /// <summary>
        /// The add-in's automation interface for other programs.
        /// </summary>
        public object Automation
        {
            get { return HostAPI.Instance; }
        }

        /// <summary>
        /// The Intent API of the session; the add-in refuses it before the session is started.
        /// </summary>
        public static IntentAPI IntentAPI
        {
            get
            {
                if (!IntentSession.Established)
                    throw new NotInitializedAddinException("IntentAPI");
                return IntentSession.IntentAPI;
            }
        }

        /// <summary>
        /// Starts the Intent session for this host, unless it is established already; the model
        /// updater, the design lists of the project and the undo coordination start with it.
        /// </summary>
        public static void EnsureIntentInitialized()
        {
            if (IntentSession.Established)
                return;
            Settings.SetProductId(HostId.Inventor.ToString());
            Kernel.DFKWrapper.Host.StandardLibraries -= OnStandardLibraries;
            Kernel.DFKWrapper.Host.StandardLibraries += OnStandardLibraries;
            IntentSession.Initialize(new CADHostInfo(HostId.Inventor));
            ModelEvents.Instance.BeforeRender += OnBeforeRender;
            ModelEvents.Instance.AfterRender += OnAfterRender;
            IntentModelUpdater.Instance = new IntentModelUpdater(null, ShowLastError, AddinUI.EnableDisableButtons, null);
            TreeDesigns.PopulateDesignFilter = design => true;
            TreeDesigns.ProjectLibraries = AddinConfiguration.GetProjectLibraries;
            UndoRedoCoordinator.Connect(IntentSession.IntentAPI);
        }

        /// <summary>
        /// With this host, its host library takes the place of the kernel's hostlib among the
        /// standard libraries.
        /// </summary>
        private static void OnStandardLibraries(object sender, Kernel.StandardLibrariesEventArgs e)
        {
            int index = e.Libraries.IndexOf("hostlib");
            if (index >= 0)
                e.Libraries[index] = "ivhostlib";
        }

        /// <summary>The host library takes part in each render of the model.</summary>
        private static void OnBeforeRender(object sender, BeforeModelRenderArgs e)
        {
            ivhostlib.LibraryGlobals.BeforeModelRender();
        }

        private static void OnAfterRender(object sender, AfterModelRenderedArgs e)
        {
            ivhostlib.LibraryGlobals.AfterModelRender(e.Success);
        }

        /// <summary>
        /// The host's main window.
        /// </summary>
        public static IntPtr MainFrameHandle
        {
            get { return InventorUtils.ThisApplication.MainFrameHWND; }
        }

        /// <summary>
        /// Makes the host's main window the owner of a form.
        /// </summary>
        public static void SetAsWindowOwner(Form form)
        {
            Intent.Utils.WinAPI.SetWindowOwner(form.Handle, MainFrameHandle);
        }

        /// <summary>
        /// Shows an error of an Intent operation.
        /// </summary>
        public static void ShowLastError(object error)
        {
            s_showLastError.Show(error, IntentErrorDialog.ButtonOptions.Close);
        }

        /// <summary>
        /// Adds a message to the host messages and shows them.
        /// </summary>
        public static void ShowSystemMessages(string message)
        {
            Utils.EPrintf(message);
            SystemMessagesForm.ShowForm(false);
        }

        /// <summary>
        /// Shows the Intent browser, or hides it, as far as the user keeps it shown.
        /// </summary>
        public static void IntentBrowserActivate(bool activate)
        {
            IntentBrowserTrack.Active = activate && IntentBrowserTrack.ShowIntentBrowser;
        }
    }
}
