using System;

namespace Autodesk.Intent.Common.UI
{
    /// <summary>
    /// Args that are passed with the Enter key event.
    /// </summary>
    public class EnterKeyEventArgs : EventArgs
    {
        private readonly String _command;
        /// <summary>
        /// Defaults to false, so a command stays out of the history unless a handler sets this.
        /// </summary>
        private bool _success;
        /// <summary>
        /// Starts as empty rather than null, so a handler that writes nothing leaves empty output.
        /// </summary>
        private String _output = String.Empty;

        public EnterKeyEventArgs(String command)
        {
            // Fixed after construction; handlers can only read it.
            _command = command;
        }
        /// <summary>
        /// The command that was entered.
        /// </summary>
        public String Command
        {
            get { return _command; }
        }

        /// <summary>
        /// Set to true if the command should be added to the history, otherwise false.
        /// </summary>
        public bool Success
        {
            get { return _success; }
            set { _success = value; }
        }

        /// <summary>
        /// Set by the console control to provide output to the user.
        /// </summary>
        public String Output
        {
            get { return _output; }
            set { _output = value; }
        }
    }
}
