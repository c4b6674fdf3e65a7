using System.Windows.Forms;
using Autodesk.Intent.Common.UI.Dialogs;
using Autodesk.Intent.HostServices.Commands;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    /// <summary>
    /// Invokes the Intent 'About' dialog.
    /// </summary>
    class AboutCommand : SimpleCommand
    {
        /// <summary>
        /// Override of the abstract OnExecute method.
        /// </summary>
        protected override void OnExecute()
        {
            // The initialization delegate lets the dialog bring Intent up on demand; the using
            // block disposes the dialog after it closes.
            using (AboutDialog d = new AboutDialog(IntentSession.Established, new MethodInvoker(TheAddin.EnsureIntentInitialized)))
            {
                d.ConfigurationShowSystemMessages = true;
                // Shown modally, so the command returns only after the dialog closes.
                d.ShowDialog();
            }
        }
    }
}
