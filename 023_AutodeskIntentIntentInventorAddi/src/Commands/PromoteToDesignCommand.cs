using Autodesk.Intent.HostServices.Commands;
using Inventor;

namespace Autodesk.Intent.IntentInventor.Addin.Commands
{
    /// <summary>
    /// This is a Part Promote To Design function. It allows user to select a portion 
    /// of a simple feature based solid body, create a new design from it, and 
    /// subsequently push the new design down to the part.
    /// </summary>
    internal class PromoteToDesignCommand : SimpleCommand
    {
        private HostServices.Commands.PromoteToDesignCommand m_command;
        
        internal PromoteToDesignCommand(Part part)
        {
            // The host-services command receives a callback, so it can open the design editor when
            // it needs to create the new design.
            m_command = new HostServices.Commands.PromoteToDesignCommand(part, new ExecuteDesignEditorCommandHandler(ExecuteDesignEditorCommand));
        }

        private void ExecuteDesignEditorCommand(Autodesk.Intent.Design parentDesign, string partRuleName)
        {
            // Opens the editor in Create mode, with the given part rule name under the parent
            // design.
            DesignEditorCommand cmd = new DesignEditorCommand(parentDesign, Autodesk.Intent.Common.UI.DesignEditorSelectOption.Create, partRuleName);
            cmd.ExecuteCommand();
        }

        #region Abstract Function implementations
        protected override void OnExecute()
        {
            // All the promote work is done by the wrapped host-services command.
            m_command.ExecuteCommand();
        }
        # endregion
    }
}
