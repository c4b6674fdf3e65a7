using Autodesk.Intent.Common.UI;
using Autodesk.Intent.HostServices.Commands;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    /// <summary>
    /// Invokes the Intent Reference (the InfoCenter).
    /// </summary>
    class ReferenceCommand : SimpleCommand
    {
        /// <summary>
        /// Override of the abstract OnExecute method.
        /// </summary>
        protected override void OnExecute()
        {
            // The topic key is passed unchanged to the help system and must match a topic it
            // defines.
            IntentHelp.ShowHelpTopic("HOST_INVENTOR");
        }
    }
}
