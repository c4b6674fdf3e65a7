/*
 * Manages one Intent library found by the fixed name that Name returns. It looks the library up
 * through the Intent API, and reports whether it exists and whether the options' search path also
 * lists it. It can recreate the library as a searched text library at a given path.
 */
namespace Autodesk.Intent.MinHost
{
    static class ModelLibrary
    {
        public static Library Library
        {
            get
            {
                return IntentAPI.Instance.Libraries.Find(Name);
            }
        }

        public static string Name
        {
            get
            {
                return "ProjectLib";
            }
        }

        public static bool IsDefined
        {
            get
            {
                return Library != null;
            }
        }

        public static bool IsInSearchPath
        {
            get
            {
                if (IsDefined)
                {
                    LibrariesEnumerator libraries = IntentAPI.Instance.Options.SearchPath;
                    return (libraries.Find(Name) != null);
                }
                return false;
            }
        }

        public static void Create(string pathName)
        {
            // Any existing library with that name is removed first, so a null or empty path leaves
            // no library defined.
            Delete();
            if (!string.IsNullOrEmpty(pathName))
            {
                IntentAPI.Instance.SearchPath.AddSearchedTextLibrary(Name, Name, pathName);
            }
        }

        public static void Delete()
        {
            Library library = IntentAPI.Instance.Libraries.Find(Name);
            if (library != null)
                library.Delete();
        }
    }
}
