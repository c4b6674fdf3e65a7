/*
 * Keeps a process-wide map from file name to model string. Callers save, look up, remove or clear
 * entries by name.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Autodesk.Intent.IntentInventor.Addin
{
    internal static class ModelCache
    {
        #region Methods -- Internal

        internal static string GetModelString(string fileName)
        {
            string fullFileName;

            if (TheCache.TryGetValue(fileName, out fullFileName))
            {
                return fullFileName;
            }
            else
            {
                // A missing name gives an empty string, so callers cannot tell it apart from a
                // stored empty string.
                return string.Empty;
            }
        }

        internal static void SaveModelString(string fileName, string modelString)
        {
            // The indexer adds a new entry or overwrites an existing one, so saving a name twice
            // keeps the latest string.
            TheCache[fileName] = modelString;
        }

        internal static void Remove(string fileName)
        {
            if (TheCache.ContainsKey(fileName))
            {
                TheCache.Remove(fileName);
            }
        }

        internal static void Clear()
        {
            TheCache.Clear();
        }

        #endregion

        #region Fields, Properties, and Constants

        /// <summary>
        /// OrdinalIgnoreCase makes "Part.ipt" and "PART.IPT" share one entry.
        /// </summary>
        static Dictionary<string, string> TheCache = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        #endregion
    }
}
