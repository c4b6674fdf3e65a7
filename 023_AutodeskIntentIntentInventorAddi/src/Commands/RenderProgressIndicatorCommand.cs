/*
 * Reads the saved "EnableProgressIndicator" setting and copies it into the Intent API options to
 * turn render progress on or off. It also creates one status-bar progress indicator, kept in a
 * static property. The command's own execution does nothing, and it is enabled only after the
 * Intent API reports it is initialized.
 */
using Autodesk.Intent.HostServices;
using Autodesk.Intent.HostServices.Commands;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    internal class RenderProgressIndicatorCommand : SimpleCommand
    {
        #region Methods -- Internal

        internal static void EstablishCommand()
        {
            // If the setting has never been stored, the default of true turns render progress on.
            bool useProgressIndicator = Settings.GetSetting(_Reg1, true);

            TheAddin.IntentAPI.Options.IsRenderProgressEnabled = useProgressIndicator;

            // Only the first call creates the indicator, so repeated calls reuse the same
            // instance.
            if (ProgressIndicator == null)
            {
                ProgressIndicator = new UI.StatusBarProgressIndicator();
            }
        }

        #endregion

        #region Fields, Properties, and Constants

        private const string _Reg1 = "EnableProgressIndicator";

        static ProgressIndicator ProgressIndicator
        {
            get;
            set;
        }

        #endregion

        #region Methods -- Constructors

        public RenderProgressIndicatorCommand() { }

        #endregion

        #region Methods -- Event Handlers and Overrides

        protected override void OnExecute()
        {
        }

        protected override bool ShouldBeEnabled()
        {
            return IntentAPI.Initialized;
        }

        #endregion
    }
}
