/*
 * Builds registry key paths by chaining segments, each property reusing the one before, so
 * ProductSettingsPath resolves to SOFTWARE\Autodesk\Intent\R4\Inventor\Settings on Windows.
 */
using System.IO;

namespace Autodesk.Intent.Inventor.StarterAddin
{
    internal static class CodeDupe
    {
        public static string RegistryRoot
        {
            get { return RegistryPathCombine(@"SOFTWARE", @"Autodesk\Intent"); }
        }

        public static string RegistryVersion
        {
            get
            {
                const int Revision = 4;
                // Invariant culture keeps this segment as "R4" whatever the current thread's
                // culture is.
                return string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "R{0}", Revision);
            }
        }

        public static string ProductRegistryPath
        {
            get
            {
                string versionRoot = RegistryPathCombine(RegistryRoot, RegistryVersion);
                return RegistryPathCombine(versionRoot, "Inventor");
            }
        }

        public static string ProductSettingsPath
        {
            get { return RegistryPathCombine(ProductRegistryPath, "Settings"); }
        }

        private static string RegistryPathCombine(string path1, string path2)
        {
            // Path.Combine inserts the platform directory separator, which on Windows is the same
            // backslash the registry uses; a rooted path2 would replace path1 entirely.
            return System.IO.Path.Combine(path1, path2);
        }
    }
}
