using System.Drawing;

namespace Autodesk.Intent.Utilities.Profiler
{
    /// <summary>
    /// Everything related to appearance of the tree, all hard-wired
    /// in this version.
    /// </summary>

    public class Settings
    {
        /// <summary>
        /// Cap on how many of the costliest rules are listed and highlighted.
        /// </summary>
        public static int TopRulesNumber { get { return 20; } }
        public static Color HighlightedColor { get { return Color.Red; } }
        
        /// <summary>
        /// When on, NormalizationString is removed from rule names before filtering and display.
        /// </summary>
        public static bool NormalizeRule { get { return true; } }
        public static string NormalizationString { get { return "%%project:Root:"; } }
        public static string RootName { get { return "root"; } }
    }
}
