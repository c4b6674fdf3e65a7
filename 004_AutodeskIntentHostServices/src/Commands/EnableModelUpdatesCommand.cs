using Autodesk.Intent.UI.DesignEditor;

namespace Autodesk.Intent.HostServices.Commands
{
   /// <summary>
   /// Class describing the enable model updates command
   /// </summary>
   public class EnableModelUpdatesCommand : SimpleCommand
   {
      ///<summary>
      /// Implementation of function called when the command is executed and when no command is active
      ///</summary>
      protected override void OnExecute()
      {
         // The first argument turns updates on. The second matches the false passed by the disable
         // command.
         IntentModelUpdater.Instance.SetModelUpdatesEnabled(true, false);
      }

      ///<summary>
      /// Overload function called to determine state (enabled/disabled) of the command
      /// Command is enabled only if model updates are currently disabled and if no command 
      /// is currently active
      /// </summary>
      protected override bool ShouldBeEnabled()
      {
         // This is enabled only while updates are off and no other command is active, the mirror
         // of the disable command.
         return (Command.TheActiveCommand == null && 
            !IntentModelUpdater.Instance.ModelUpdatesEnabled);
      }
   }
}
