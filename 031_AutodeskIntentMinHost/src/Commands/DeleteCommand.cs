/*
 * Deletes the selected part by building a host-services DeleteChildCommand for it and running it
 * at once; the command is always enabled.
 */
namespace Autodesk.Intent.MinHost.Commands
{
    /// <summary>
    /// A Command to delete the selected part
    /// </summary>
    class DeleteCommand : Command
    {
        public DeleteCommand(MainWindow w)
            : base(w)
        {
        }

        public override bool IsEnabled
        {
            get { return true; }
        }

        public override void OnExecute()
        {
            // A new host-services command is built on every execution, so no state carries over
            // between deletions.
            HostServices.Commands.DeleteChildCommand command = new HostServices.Commands.DeleteChildCommand(SelectedPart, false);
            command.ExecuteCommand();
        }
    }
}
