using System;
using Inventor;
using Autodesk.Intent.InventorUtils;

namespace Autodesk.Intent.IntentInventor.Addin
{
    /// <summary>
    /// Owns one handler set per Inventor event group. Dispose releases all of them once.
    /// </summary>
    class InventorEvents : IDisposable
    {
        /// <summary>
        /// Returns the FileResolutionWatcher instance.
        /// </summary>
        internal static FileResolutionWatcher FileResolutionWatcher
        {
            // A single shared watcher is created on first use. It is static and is not released by
            // Dispose.
            get { 
                if (_FileResolutionWatcher == null)
                {
                    _FileResolutionWatcher = new FileResolutionWatcher();
                }
                return _FileResolutionWatcher; 
            }
        }
        private static FileResolutionWatcher _FileResolutionWatcher;


        #region event handlers

        /// <summary>
        /// Gets the application event handler set.
        /// </summary>
        internal ApplicationEvents ApplicationEvents{get; private set;}

        /// <summary>
        /// Gets the file acesss event handler set.
        /// </summary>
        internal FileAccessEvents FileAccessEvents{get; private set;}
	
        /// <summary>
        /// Gets the transaction event handler set.
        /// </summary>
        internal TransactionEvents TransactionEvents{get; private set;}

        /// <summary>
        /// Gets the user input event handler set.
        /// </summary>
        internal UserInputEvents UserInputEvents{get; private set;}

        /// <summary>
        /// Gets the user intercae event handler set.
        /// </summary>
        internal UserInterfaceEvents UserInterfaceEvents{get; private set;}

        internal FileUIEvents FileUIEvents{get; private set;}
        #endregion

        /// <summary>
        /// Internal constructor.
        /// </summary>
        internal InventorEvents()
        {
            FileAccessEvents = new FileAccessEvents();
            FileUIEvents = new FileUIEvents();
            ApplicationEvents = new ApplicationEvents();
            UserInputEvents = new UserInputEvents();
            UserInterfaceEvents = new UserInterfaceEvents();
            TransactionEvents = new TransactionEvents();
        }


        #region IDisposable
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // disposed is set only on the disposing path. With no finalizer that is the only
                // path, so a second Dispose does nothing.
                if (disposing)
                {
                    this.ApplicationEvents.Dispose();
                    this.FileAccessEvents.Dispose();
                    this.TransactionEvents.Dispose();
                    this.UserInputEvents.Dispose();
                    this.UserInterfaceEvents.Dispose();
                    this.FileUIEvents.Dispose();

                    disposed = true;
                }
            }
        }
        #endregion
    }
}
