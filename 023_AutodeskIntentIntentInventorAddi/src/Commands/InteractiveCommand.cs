using System.Windows.Forms;
using Autodesk.Intent.HostServices.Commands;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    /// <summary>
    /// A command that works in a modeless dialog while the host takes the user's picks. Executing it
    /// starts an interaction of the host and shows the dialog; it ends (OnTerminate) when StopCommand
    /// stops the interaction, when the dialog closes, or when the host ends the interaction.
    /// </summary>
    internal abstract class InteractiveCommand : Command
    {
        protected Form m_dlg;

        protected InteractiveCommand()
        {
            InventorInteractionEvents = InventorUtils.ThisApplication.CommandManager.CreateInteractionEvents();
            InventorInteractionEvents.OnTerminate += OnTerminate;
        }

        /// <summary>
        /// The host's interaction that takes the user's picks while the command runs.
        /// </summary>
        protected Inventor.InteractionEvents InventorInteractionEvents { get; private set; }

        protected abstract void CreateDialog();

        protected abstract void OnTerminate();

        /// <summary>
        /// The command works on the active model.
        /// </summary>
        protected override bool ShouldBeEnabled()
        {
            return IntentAPI.Initialized && !IntentAPI.Instance.ActiveModel.IsEmpty;
        }

        protected override void OnExecute()
        {
            InventorInteractionEvents.Start();
            CreateDialog();
            m_dlg.FormClosed += delegate { StopCommand(); };
            m_dlg.Show();
        }

        protected void StopCommand()
        {
            InventorInteractionEvents.Stop();
        }
    }
}
