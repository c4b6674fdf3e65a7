// The engine's libraries: named folders of source files, scanned into design and function tables,
// and the ordered search path through which designs and functions are found.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Intent.Kernel
{
    internal static unsafe partial class Engine
    {
        /// <summary>Object types of the kernel calls: a design or a function.</summary>
        public const uint DesignType = 9, FunctionType = 50;

        public static EngineLibrary FindLibrary(string name)
        {
            return Libraries.Find(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Defines a library of source files in a folder and scans it. A name defined before takes
        /// the new definition: hosts define their searched libraries anew whenever the folders change.
        /// </summary>
        public static int DefineLibrary(string name, string prettyName, string type, string location, bool isLocked,
                                        bool isSystem, string resourceAssembly, string resourceCollection, string helpId)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(location))
                return EngineError.InvalidArgument;
            // Text libraries only: the settings name them "TextFile" or "Standard", or leave the type empty.
            if (!string.IsNullOrEmpty(type) && !type.Equals("TextFile", StringComparison.OrdinalIgnoreCase)
                && !type.Equals("Standard", StringComparison.OrdinalIgnoreCase))
                return EngineError.NotSupported;

            EngineLibrary library = FindLibrary(name);
            if (library == null)
            {
                library = new EngineLibrary();
                Libraries.Add(library);
            }
            library.Name = name;
            library.PrettyName = string.IsNullOrEmpty(prettyName) ? name : prettyName;
            library.Location = Path.GetFullPath(location);
            library.Locked = isLocked;
            library.IsSystem = isSystem;
            library.ResourceAssembly = resourceAssembly ?? string.Empty;
            library.ResourceCollection = resourceCollection ?? string.Empty;
            library.HelpId = helpId ?? string.Empty;
            return Scan(library);
        }

        /// <summary>Reads the library's folder again into its design and function tables.</summary>
        public static int Scan(EngineLibrary library)
        {
            if (library.Location.Length == 0)
                return 0;
            try
            {
                fixed (char* dir = library.Location)
                {
                    new DesignTableBuilder(dir, library.Designs, true).BuildTable();
                    new FunctionTableBuilder(dir, library.Functions, true).BuildTable();
                }
            }
            catch (TableBuilderException e)
            {
                return e.ErrorCode;
            }
            // Names that failed before are tried again once asked for.
            InvalidDesigns.Clear();
            InvalidFunctions.Clear();
            return 0;
        }

        public static LM_table Table(EngineLibrary library, uint objType)
        {
            return objType == DesignType ? library.Designs : library.Functions;
        }

        /// <summary>The first library of the search path whose folder holds the design or function.</summary>
        public static EngineLibrary LibraryHolding(uint name, uint objType)
        {
            return SearchPath.Find(l => Table(l, objType).hasItem(name));
        }

        /// <summary>The file that holds a design or function, in its own library or the search path.</summary>
        public static string StoredPath(uint name, uint objType, string libraryName)
        {
            EngineLibrary library = libraryName != null ? FindLibrary(libraryName) : null;
            if (library == null || !Table(library, objType).hasItem(name))
                library = LibraryHolding(name, objType);
            return library != null ? Table(library, objType).getFileForName(name) : null;
        }

        /// <summary>The library of the search path that new designs and functions go to: its top entry.</summary>
        public static string NewItemLibrary()
        {
            return SearchPath.Count != 0 ? SearchPath[0].Name : null;
        }

        /// <summary>Is the library, or the file itself, protected against changes?</summary>
        public static bool IsLocked(string libraryName, string path)
        {
            EngineLibrary library = libraryName != null ? FindLibrary(libraryName) : null;
            return (library != null && library.Locked) || (path != null && File.Exists(path) && new FileInfo(path).IsReadOnly);
        }

        /// <summary>The names of a library's designs or functions: those of its folder, then those compiled into it.</summary>
        public static List<string> LibraryNames(EngineLibrary library, uint objType, bool loadedOnly)
        {
            List<string> names = new List<string>();
            if (!loadedOnly)
                foreach (uint name in Table(library, objType).names())
                    names.Add(Name(name));
            if (objType == DesignType)
            {
                foreach (EngineDesign design in DesignOrder)
                    if (string.Equals(design.Library, library.Name, StringComparison.OrdinalIgnoreCase)
                        && !names.Exists(n => Token(n) == Token(design.Name)))
                        names.Add(design.Name);
            }
            else
            {
                foreach (EngineFunction function in FunctionOrder)
                    if (string.Equals(function.Library, library.Name, StringComparison.OrdinalIgnoreCase)
                        && !names.Exists(n => Token(n) == Token(function.Name)))
                        names.Add(function.Name);
            }
            return names;
        }

        /// <summary>The names of the designs of a library that parts of the model are made of.</summary>
        public static List<string> InstantiatedDesigns(EngineLibrary library)
        {
            List<string> names = new List<string>();
            Stack<EnginePart> parts = new Stack<EnginePart>();
            if (World != null)
                parts.Push(World);
            while (parts.Count != 0)
            {
                EnginePart part = parts.Pop();
                if (part.Design != null && string.Equals(part.Design.Library, library.Name, StringComparison.OrdinalIgnoreCase)
                    && !names.Contains(part.Design.Name))
                    names.Add(part.Design.Name);
                foreach (EnginePart child in part.Children)
                    parts.Push(child);
            }
            return names;
        }
    }
}
