using Autodesk.Intent.UI.DesignEditor;

namespace Autodesk.Intent.HostServices.Commands
{
   /// <summary>
   /// Class describing the disable model updates command
   /// </summary>
   public class DisableModelUpdatesCommand : SimpleCommand
   {
      ///<summary>
      /// Overload function called when the command is executed and when no command is active
      ///</summary>
      protected override void OnExecute()
      {
         // The first argument turns updates off. The second is passed as false here and in the
         // enable command.
         IntentModelUpdater.Instance.SetModelUpdatesEnabled(false, false);
      }

      /// <summary>
      /// Overload function called to determine state (enabled/disabled) of the command
      /// Command is enabled only if model updates are currently enabled and if no command 
      /// is currently active
      /// </summary>
      protected override bool ShouldBeEnabled()
      {
         // This is the exact opposite of the enable command's ModelUpdatesEnabled check, so at
         // most one of the two is enabled at a time.
         return (Command.TheActiveCommand == null &&
                IntentModelUpdater.Instance.ModelUpdatesEnabled);
      }
   }
}
