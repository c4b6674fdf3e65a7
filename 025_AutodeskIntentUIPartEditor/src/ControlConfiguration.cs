/*
 * Plain settable holder for an editor's preferred and minimum size, resizability and
 * standard-editor flag.
 */
namespace Autodesk.Intent.UI.PartEditor
{
    using System.Drawing;
    public class ControlConfiguration
    {
        public Size PreferredSize { get; set; }
        public Size MinimumSize { get; set; }
        public bool IsResizable { get; set; }
        public bool AllowStandardPartEditor { get; set; }
    }

}
