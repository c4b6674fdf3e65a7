namespace Autodesk.Intent.UI.DesignEditor.Commands
{
    #region Using Directives

    using ActiproSoftware.SyntaxEditor;
    using ActiproSoftware.SyntaxEditor.Commands;

    using Autodesk.Intent.UI.DesignEditor.Properties;
    using Autodesk.Intent.UI.DesignEditor.Templates;

    #endregion

    /// <summary>
    /// Inserts a design snippet for the methods.
    /// </summary>
    internal class InsertMethodCommand : EditCommand
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="context">The command context.</param>
        public override void Execute(EditCommandContext context)
        {
            // The snippet's "methodName" field starts filled with the localized default name, so
            // the user can overwrite it in place.
            CommandUtil.InsertDesignSnippet(context, "InsertMethod.snippet", Resources.NewMethodName, "methodName");
        }
    }
}
