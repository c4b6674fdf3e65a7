/*
 * Edit command that inserts the InsertRule.snippet template via CommandUtil, passing the resource
 * default rule name and "ruleName".
 */
using ActiproSoftware.SyntaxEditor.Commands;
using Autodesk.Intent.UI.DesignEditor.Properties;

namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    class InsertRuleCommand : EditCommand
    {
        public override void Execute(EditCommandContext context)
        {
            CommandUtil.InsertDesignSnippet(context, "InsertRule.snippet", Resources.NewRuleName, 
                "ruleName");
        }
    }
}
