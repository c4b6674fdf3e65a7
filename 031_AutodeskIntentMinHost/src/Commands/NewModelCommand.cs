namespace Autodesk.Intent.MinHost.Commands
{
    /// <summary>
    /// A Command to create a new Intent model
    /// </summary>
    class NewModelCommand : InteractiveCommand
    {
        public NewModelCommand(MainWindow w)
            : base(w)
        {
        }

        public override bool IsEnabled
        {
            get { return true; }
        }

        public override bool IsRootSelectionRequired
        {
            get { return true; }
        }

        /// <summary>
        /// Success and FileName are set only if NewModel returns. If it throws, neither is changed.
        /// </summary>
        public override void OnExecute()
        {
            // Use the intent session to create a new model
            IntentConnect.NewModel();

            // The model in the model tree has been deleted. 
			// We need to set the command as success and set file name to null in order to 
			// allow the user to add new designs to the root node
            Success = true;
            FileName = null;
        }
    }
}
