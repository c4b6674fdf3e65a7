using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// Reads resources embedded in an assembly: strings of one .resources set (an instance), or
    /// any embedded stream (GetResourceStream).
    /// </summary>
    public class ResourceUtil
    {
        private readonly ResourceManager _ResourceManager;

        public ResourceUtil(string baseName, Assembly assembly)
        {
            _ResourceManager = new ResourceManager(baseName, assembly);
        }

        public string GetString(string name)
        {
            return _ResourceManager.GetString(name);
        }

        /// <summary>
        /// The stream of the resource embedded in the assembly as "ns.name" (just "name" when ns
        /// is empty); null when there is none.
        /// </summary>
        public static Stream GetResourceStream(string name, Assembly assembly, string ns)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            return assembly.GetManifestResourceStream(string.IsNullOrEmpty(ns) ? name : ns + "." + name);
        }
    }
}
