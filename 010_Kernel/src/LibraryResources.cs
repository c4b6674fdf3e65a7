/*
 * Resolves resource references in strings, with one cached instance per library.
 * GetLibraryResources asks DFKWrapper for the library's resource assembly name. It loads that DLL
 * from beside the executing assembly and builds a ResourceManager over a named collection, caching
 * the result by library name. ResolveResourceReferences replaces %id% or %id:default% tokens with
 * looked-up strings. Unload drops a cached entry and unloads its AppDomain when one is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.Intent.Kernel;

internal class LibraryResources : MarshalByRefObject
{
    private string resourceCollection;
    private AppDomain resourceDomain;
    private ResourceManager rm;

    public LibraryResources()
    {
    }

    private static string GetResourceAssembly(string libraryName)
    {
        string libraryResourceAssembly = null;
        libraryResourceAssembly = DFKWrapper.LibraryResourceAssembly(libraryName);
        return libraryResourceAssembly;
    }

    /// <summary>
    /// Regex.IsMatch throws on a null string.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringContainsResourceReference(string str)
    {
        return ResourceReferenceRegex.IsMatch(str);
    }

    /// <summary>
    /// Collapses each "%%" to "%", e.g. "50%%" becomes "50%". A string without "%%" is returned
    /// unchanged.
    /// </summary>
    internal static string Postprocess(string str)
    {
        if (!str.Contains("%%"))
        {
            return str;
        }
        return str.Replace("%%", "%");
    }

    /// <summary>
    /// Cached instances are returned directly. A library with no resource assembly name gives null
    /// without logging. A failed or throwing Initialize is logged and gives null; failures are not
    /// cached, so a later call tries again.
    /// </summary>
    internal static LibraryResources GetLibraryResources(string libraryName)
    {
        LibraryResources resources = null;
        string libraryResourceAssembly = null;
        string message = null;
        Exception exception = null;
        if (LibraryResourceMap.ContainsKey(libraryName))
        {
            resources = LibraryResourceMap[libraryName];
        }
        else
        {
            libraryResourceAssembly = GetResourceAssembly(libraryName);
            if (string.IsNullOrEmpty(libraryResourceAssembly))
            {
                return null;
            }
            message = string.Empty;
            try
            {
                resources = new LibraryResources();
                if (resources.Initialize(libraryName, libraryResourceAssembly))
                {
                    LibraryResourceMap[libraryName] = resources;
                    return resources;
                }
            }
            catch (Exception exception2)
            {
                exception = exception2;
                message = exception.ToString();
            }
            // Reached both after an exception and when Initialize returned false, in which case
            // the message is empty.
            Debug.WriteLine(string.Format("*** Exception creating LibraryResources instance for library '{0}':\n{1}", libraryName, message));
            resources = null;
        }
        return resources;
    }

    /// <summary>
    /// Unknown library names are ignored.
    /// </summary>
    internal static void Unload(string libraryName)
    {
        LibraryResources resources = null;
        if (LibraryResourceMap.ContainsKey(libraryName))
        {
            resources = LibraryResourceMap[libraryName];
            LibraryResourceMap.Remove(libraryName);
            if (resources.Domain != null)
            {
                AppDomain.Unload(resources.Domain);
            }
        }
    }

    private AppDomain Domain
    {
        get
        {
            return resourceDomain;
        }
        set
        {
            resourceDomain = value;
        }
    }

    /// <summary>
    /// The collection name defaults to libraryName plus ".LibraryResources". A bare name such as
    /// "Foo" becomes "Foo.dll" in the executing assembly's directory. A missing file returns false
    /// before anything is loaded, and Assembly.LoadFrom loads into the current AppDomain.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private bool Initialize(string libraryName, string dllfile)
    {
        string dllPath = null;
        Assembly assembly = null;
        resourceCollection = DFKWrapper.LibraryResourceCollection(libraryName);
        if (string.IsNullOrEmpty(resourceCollection))
        {
            resourceCollection = libraryName + ".LibraryResources";
        }
        if (!dllfile.EndsWith(".dll"))
        {
            dllfile = dllfile + ".dll";
        }
        dllPath = Assembly.GetExecutingAssembly().Location;
        dllfile = Path.Combine(Path.GetDirectoryName(dllPath), dllfile);
        if (!File.Exists(dllfile))
        {
            return false;
        }
        assembly = Assembly.LoadFrom(dllfile);
        rm = new ResourceManager(resourceCollection, assembly);
        return true;
    }

    /// <summary>
    /// Copies the text between matches in order and substitutes each token. If resource "len" is
    /// missing or empty, "Size %len:10% mm" becomes "Size 10 mm". Without a default, the token text
    /// is kept.
    /// </summary>
    internal string ResolveResourceReferences(string inputStr)
    {
        string input = inputStr;
        MatchCollection matches = null;
        if ((matches = ResourceReferenceRegex.Matches(input)).Count == 0)
        {
            return inputStr;
        }
        int startIndex = 0;
        StringBuilder builder = new StringBuilder(inputStr.Length);
        foreach (Match match in matches)
        {
            if (match.Index > startIndex)
            {
                builder.Append(inputStr.Substring(startIndex, match.Index - startIndex));
            }
            Group resIdGroup = match.Groups["resId"];
            Group defaultValueGroup = match.Groups["defaultValue"];
            string name = resIdGroup.Value;
            string text = rm.GetString(name);
            if (string.IsNullOrEmpty(text))
            {
                if (defaultValueGroup.Success)
                {
                    text = defaultValueGroup.Value;
                }
                else
                {
                    // Keeps the whole token, e.g. "%len%", so unresolved references stay visible.
                    text = match.Value;
                }
            }
            builder.Append(text);
            startIndex = match.Index + match.Length;
        }
        // Appends whatever follows the last match.
        if (inputStr.Length > startIndex)
        {
            builder.Append(inputStr.Substring(startIndex));
        }
        return builder.ToString();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool Test()
    {
        return true;
    }
    /// <summary>
    /// Keyed by library name with the default case-sensitive string comparison.
    /// </summary>
    private static Dictionary<string, LibraryResources> LibraryResourceMap = new Dictionary<string, LibraryResources>();
    /// <summary>
    /// resId is one or more characters other than ':' and '%', or a doubled "%%". An optional ':'
    /// starts a default. Because ".+" is greedy, "%a:x% %b%" is a single match whose default is "x%
    /// %b".
    /// </summary>
    private static string ResourceReferenceRegexString = "%(?<resId>([^:%]|%%)+)(:(?<defaultValue>.+))?%";
    private static Regex ResourceReferenceRegex = new Regex(ResourceReferenceRegexString);
}
