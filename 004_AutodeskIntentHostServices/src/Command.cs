namespace Autodesk.Intent.HostServices.Commands
{
    /// <summary>
    /// Base of the host commands. While a command runs (or, for an interactive command, while its
    /// dialog is open) it is TheActiveCommand.
    /// </summary>
    public abstract class Command
    {
        /// <summary>
        /// The command that is running, or null.
        /// </summary>
        public static Command TheActiveCommand { get; protected set; }

        /// <summary>
        /// The command's work.
        /// </summary>
        protected abstract void OnExecute();

        /// <summary>
        /// Whether the command may run now; hosts enable its button or menu item by it.
        /// </summary>
        protected virtual bool ShouldBeEnabled()
        {
            return true;
        }

        public bool IsEnabled
        {
            get { return ShouldBeEnabled(); }
        }

        /// <summary>
        /// Whether the host's button of the command is enabled, as the command last told it.
        /// </summary>
        public bool ButtonEnabled { get; private set; } = true;

        /// <summary>
        /// Raised when the command tells its button to be enabled or disabled (ButtonEnabled).
        /// </summary>
        public event System.EventHandler CommandEnabledChanged;

        protected void RaiseCommandEnabledChanged(bool enabled)
        {
            ButtonEnabled = enabled;
            if (CommandEnabledChanged != null)
                CommandEnabledChanged(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Tells the command's button whether the command may run now.
        /// </summary>
        public virtual void UpdateButtonState()
        {
            RaiseCommandEnabledChanged(ShouldBeEnabled());
        }

        /// <summary>
        /// Runs OnExecute as the active command; the command that was active before is active
        /// again afterwards, so commands may run commands.
        /// </summary>
        public void ExecuteCommand()
        {
            Command previous = TheActiveCommand;
            TheActiveCommand = this;
            try
            {
                OnExecute();
            }
            finally
            {
                TheActiveCommand = previous;
            }
        }
    }

    /// <summary>
    /// A command that does all its work within ExecuteCommand.
    /// </summary>
    public abstract class SimpleCommand : Command
    {
    }
}
