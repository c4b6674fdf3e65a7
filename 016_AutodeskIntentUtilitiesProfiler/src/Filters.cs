/*
 * Decides which rule names the profiler skips while loading a profile; the form checks each name
 * after normalization and then ignores both the Begin and End line of a skipped rule.
 */
using System;

namespace Autodesk.Intent.Utilities.Profiler
{
    public class Filters
    {
        private static readonly string[] _exactStrings = new string[]
            {
                string.Empty,
                "TopAssy:%%project:",
                "%%project:Root:",
                "TopAssy.%%project",
                "%%project.Root" 
            };
        private static readonly string[] _partStrings = new string[]
            {
                "%%EVAL_TEMP_"
            };

        internal static bool IsRuleFiltered(string ruleName)
        {
            foreach (string s in _partStrings)
            {
                if (ruleName.IndexOf(s) >= 0)
                {
                    return true;
                }
            }
            // The empty entry here matches a name that normalization stripped down to nothing, so
            // such a name is skipped too.
            foreach(string s in _exactStrings)
            {
                if (ruleName == s)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
