using System;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;
using Autodesk.Intent.HostServices;

namespace Autodesk.Intent
{
    /// <summary>
    /// Provides the entry point into all Intent services and establishes a managed and
    /// unmanaged host connection.
    /// </summary>
    public static class IntentSession
    {
        /// <summary>
        /// Single shared connection for the process; a non-null value is what marks the session as
        /// established.
        /// </summary>
        static IntentAPI _API;
        /// <summary>
        /// Initialize the Intent services and establishes the managed and unmanaged host connection.
        /// </summary>
        /// <param name="hostInfo">The details about the host being initialized for.</param>
        internal static void Initialize( CADHostInfoBase hostInfo )
        {
            // Repeated calls are ignored while a connection exists, so the host info passed later
            // has no effect.
            if ( Established ) return;
            _API = Autodesk.Intent.HostServices.HostUtil.InitializeIntentApi( hostInfo );
        }
        /// <summary>
        /// Initialize the Intent services and establishes the managed and unmanaged host connection.
        /// </summary>
        /// <param name="hostInfo">The details about the host being initialized for.</param>
        /// <param name="initializationKey">Key to initialize DFKBridge</param>
        public static void Initialize( CADHostInfoBase hostInfo, String initializationKey )
        {
            // Checked before the key so an already established session never re-validates a key.
            if ( Established ) return;
            // Throws IntentSessionInitializationException on an invalid key, leaving the session
            // unestablished.
            CheckKey( initializationKey );
            // The internal overload skips the key check; only callers inside this assembly can
            // reach it.
            Initialize( hostInfo );
        }

        static void CheckKey( string key )
        {
            // This is to prevent unintentional use in anything other than the intended products.
            // It is not meant to be impossible to circumvent; it is to discourage carelessness.

            // Check to assure key is valid from a correct caller. Will throw IntentSessionInitializationException if failed.
            if ( false == DFKWrapper.IsValidIntentSessionString( key ) ) throw new IntentSessionInitializationException();
        }
        /// <summary>
        /// Gets the Intent common object which is the holder for all services.
        /// </summary>
        public static IntentAPI IntentAPI
        {
            get { return _API; }
        }
        /// <summary>
        /// Gets a value indicating if the IntentSession has been initialized.
        /// </summary>
        public static bool Established
        {
            // Derived from the API reference alone, so it turns false again after DeInitialize.
            get { return ( null != IntentAPI ); }
        }
        /// <summary>
        /// Destroys the Intent connection to the unmanaged code and release all services.
        /// </summary>
        public static void DeInitialize( )
        {
            // Skips the host teardown when nothing was established, making DeInitialize safe to
            // call repeatedly.
            if ( Established )
                Autodesk.Intent.HostServices.HostUtil.DeinitializeIntentApi( _API ); 
            // Cleared after teardown so a later Initialize call can connect again.
            _API = null;
            }
    }
    /// <summary>
    /// Exception thrown if not properly initialized
    /// </summary>
    public class IntentSessionInitializationException : IntentException
    {
        public IntentSessionInitializationException() : base( ExceptionCategory.HostingCategory, Resources.FailedToInitializeIntentSession ) { }
    }
}
