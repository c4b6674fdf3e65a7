namespace Autodesk.Intent.UI.DesignEditor.Templates
{
    #region Using Directives

    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    using ActiproSoftware.SyntaxEditor;

    using Autodesk.Intent.Utils;
    #endregion

    /// <summary>
    /// Manages the templates that get loaded into the code editor. 
    /// </summary>
    internal static class TemplateManager
    {

        /// <summary>
        /// Gets the resource stream for the specified template.
        /// </summary>
        /// <param name="templateName">Name of the template.</param>
        /// <returns>
        /// A resource stream containing the template data.
        /// </returns>
        private static Stream GetTemplateStream(string templateName)
        {
            // Templates are embedded in this assembly under this class's namespace, so moving the
            // class or the resource files breaks the lookup.
            Assembly assembly = Assembly.GetExecutingAssembly();

            // get the Namespace for this class 
            string clsNamespace = typeof(TemplateManager).Namespace;

            // get the resource stream
            return ResourceUtil.GetResourceStream(templateName, assembly, clsNamespace);
        }

        /// <summary>
        /// Returns the text for the specified template. 
        /// </summary>
        /// <param name="templateName">Template Name</param>
        /// <returns>The text of the template</returns>
        internal static string Get(string templateName)
        {
            // The reader honours a byte order mark if present and falls back to UTF-8; disposing
            // it also closes the resource stream.
            using (StreamReader sr = new StreamReader(GetTemplateStream(templateName), Encoding.UTF8, true))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Gets the code snippet.
        /// </summary>
        /// <param name="snippetName">Name of the snippet.</param>
        /// <returns>A code snippet.</returns>
        internal static CodeSnippet GetCodeSnippet(string snippetName)
        {
            XmlDocument document = new XmlDocument();
            // The template text must be well-formed XML, otherwise LoadXml throws.
            document.LoadXml(Get(snippetName));
            CodeSnippet[] snippets = CodeSnippet.LoadFromXml(document, false);
            // Only the first snippet in the file is used; a file with no snippets throws
            // IndexOutOfRangeException.
            return snippets[0];
        }
    }
}
