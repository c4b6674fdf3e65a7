/*
 * Enables the system messages button after the host posts a message and disables it when messages
 * are cleared or the host is not initialized; executing shows the messages form.
 */
using Autodesk.Intent.HostServices.Commands;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    internal class SystemMessagesCommand : SimpleCommand
    {
        public SystemMessagesCommand()
        {
        }

        bool _EventsInited;
        /// <summary>
        /// This only ever disables the button; enabling happens solely in the new-message handler,
        /// so the button stays off until a message arrives.
        /// </summary>
        public override void UpdateButtonState()
        {
            if ( DFKWrapper.HostInitialized )
            {
                // The flag makes the host events be subscribed once per initialization, so a
                // single message does not run the handlers several times.
                if ( !_EventsInited )
                {
                    Intent.Kernel.DFKWrapper.Host.NewHostMessage += new System.EventHandler<NewHostMessageEventArgs>( Host_NewHostMessage );
                    Intent.Kernel.DFKWrapper.Host.HostMessagesCleared += new System.EventHandler( Host_HostMessagesCleared );
                    _EventsInited = true;
                }
            }
            else
            {
                _EventsInited = false;
                EnableCommand( false );
            }
        }

        void EnableCommand( bool bEnable )
        {
            this.RaiseCommandEnabledChanged( bEnable );
        }

        void Host_HostMessagesCleared( object sender, System.EventArgs e )
        {
            EnableCommand( false );
        }

        void Host_NewHostMessage( object sender, NewHostMessageEventArgs e )
        {
            EnableCommand( true );
        }

        protected override void OnExecute()
        {
            Intent.Common.UI.SystemMessagesForm.ShowForm( false );
        }
    }
}
