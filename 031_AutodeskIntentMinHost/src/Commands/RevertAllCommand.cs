/*
 * Runs a fresh host-services RevertAllCommand each time it executes, and the command is always
 * enabled.
 */
using Autodesk.Intent.HostServices;

namespace Autodesk.Intent.MinHost.Commands
{
    /// <summary>
    /// A Command to revert all changes
    /// </summary>
    class RevertAllCommand : Command
    {
        public RevertAllCommand(MainWindow frm)
            : base(frm)
        {
        }

        public override bool IsEnabled
        {
            get { return true; }
        }

        public override void OnExecute()
        {
            new HostServices.Commands.RevertAllCommand().ExecuteCommand();
        }
    }
}
