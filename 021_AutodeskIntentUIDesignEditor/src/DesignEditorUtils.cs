/*
 * Loads an embedded icon named "Resources." plus the given name, scoped to DesignEditorDialog's
 * namespace, at the requested size, returning null when no such resource exists.
 */
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.Intent.UI.DesignEditor
{
    static class DesignEditorUtils
    {
        internal static Icon GetIconResource(string resourceName, Size size)
        {
            Stream sourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(DesignEditorDialog), "Resources." + resourceName);
            if (sourceStream == null)
                return null;
            return new Icon(sourceStream, size);
        }
    }
}
