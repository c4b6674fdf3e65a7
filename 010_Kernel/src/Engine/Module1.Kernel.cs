// Natives of the kernel library `dfk`, written over the managed engine: memory and strings, the
// session's start and end, its parameters and configuration report, temporary files, libraries,
// the search path and the library scanner.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;

internal static unsafe partial class Module1
{
    #region Memory and strings

    public static void* dfk_malloc(uint size)
    {
        return (void*)Handles.Alloc((int)size);
    }

    public static void* dfk_calloc(int n, uint size)
    {
        return (void*)Handles.Alloc(n * (int)size);
    }

    /// <summary>Frees a block, a string or a handle record.</summary>
    public static void dfk_free(void* ptr)
    {
        if (ptr == null)
            return;
        if (Handles.Get<object>(ptr) != null)
            Handles.Release((IntPtr)ptr);
        else
            Marshal.FreeHGlobal((IntPtr)ptr);
    }

    /// <summary>An empty token list.</summary>
    public static uint* dfk_tlistCreate()
    {
        return Handles.Tokens(new TokenID[0]);
    }

    /// <summary>A new token list: the list with the item after its tokens. The list given stays.</summary>
    public static uint* dfk_tlistAdd(uint* plist, uint item)
    {
        TokenIDList tokens = new TokenIDList(plist);
        tokens.Add(new TokenID((int)item));
        return Handles.Tokens(tokens);
    }

    public static char* dfk_strdup(char* str)
    {
        return str == null ? null : Handles.String(new string(str));
    }

    public static char* dfk_strdup(iSTRING* str)
    {
        return Handles.String(IString(str));
    }

    /// <summary>Frees a null-terminated string array and its strings.</summary>
    public static void freeStrings(char** strings)
    {
        if (strings == null)
            return;
        for (char** s = strings; *s != null; s++)
            Marshal.FreeHGlobal((IntPtr)(*s));
        Marshal.FreeHGlobal((IntPtr)strings);
    }

    // An iSTRING holds its text as a string pointer in its first word.

    internal static string IString(iSTRING* str)
    {
        char* text = *(char**)str;
        return text == null ? string.Empty : new string(text);
    }

    internal static void SetIString(iSTRING* str, string text)
    {
        FreeIString(str);
        *(char**)str = Handles.String(text);
    }

    public static void CopyIString(iSTRING* target, iSTRING* source)
    {
        SetIString(target, IString(source));
    }

    public static void FreeIString(iSTRING* str)
    {
        char* text = *(char**)str;
        if (text != null)
            Marshal.FreeHGlobal((IntPtr)text);
        *(char**)str = null;
    }

    public static void dfk_iStringAssign(iSTRING* str, char* text)
    {
        SetIString(str, text == null ? null : new string(text));
    }

    /// <summary>A kernel type whose first word is the token of the type's name.</summary>
    internal static DF_type TypeOf(string name)
    {
        DF_type type = default(DF_type);
        *(uint*)&type = Engine.Token(string.IsNullOrEmpty(name) ? "Any" : name);
        return type;
    }

    public static uint dfk_typeToken(DF_type type)
    {
        return *(uint*)&type;
    }

    /// <summary>
    /// A ref chain from the top: one that starts at Root gets %%project before it, and Parent
    /// steps back over the name before it. The API makes its parts from these.
    /// </summary>
    public static uint* dfk_canonRef(uint* refchain)
    {
        TokenIDList chain = new TokenIDList(refchain);
        List<TokenID> canonical = new List<TokenID>();
        if (chain.Count != 0 && chain[0] == new TokenID("Root"))
            canonical.Add(new TokenID("%%project"));
        foreach (TokenID token in chain)
        {
            if (token == new TokenID("Parent") && canonical.Count != 0)
                canonical.RemoveAt(canonical.Count - 1);
            else
                canonical.Add(token);
        }
        return Handles.Tokens(canonical);
    }

    #endregion

    #region Session

    /// <summary>Starts the engine for the host that CADHost.Initialize names.</summary>
    public static int dfk_KernelManagerInit(int* exitCode, void* dfkCallbacks)
    {
        if (exitCode != null)
            *exitCode = 0;
        // A host that set no product id (the console tools) has the settings read under its host info's.
        if (Settings.ProductId == null && DFKWrapper.Host.HostInfo != null)
            Settings.SetProductId(DFKWrapper.Host.HostInfo.ProductId);
        return Engine.Start();
    }

    public static void dfkTerminate()
    {
        Engine.Stop();
    }

    /// <summary>The configuration report: the kernel's version, its settings folders, the libraries and the search path.</summary>
    public static char* dfk_debugInfo()
    {
        System.Text.StringBuilder report = new System.Text.StringBuilder();
        report.AppendLine("Kernel version: " + typeof(Engine).Assembly.GetName().Version);
        report.AppendLine("Install folder: " + Settings.GetFolderPath(FolderType.Root));
        report.AppendLine("Settings folder: " + Settings.GetFolderPath(FolderType.Bin));
        report.AppendLine("Library folder: " + Settings.GetFolderPath(FolderType.Library));
        report.AppendLine("Libraries:");
        foreach (EngineLibrary library in Engine.Libraries)
            report.AppendLine("  " + library.Name + " (" + library.PrettyName + "): " + library.Location);
        report.AppendLine("Search path:");
        foreach (EngineLibrary library in Engine.SearchPath)
            report.AppendLine("  " + library.Name);
        return Handles.String(report.ToString());
    }

    /// <summary>Reads a kernel parameter into *old, or sets it to *old and hands back the value it had.</summary>
    public static int dfk_kernelParameters(bool getOnly, int parameter, int* old, void* reserved)
    {
        int value;
        if (!Engine.KernelParameters.TryGetValue(parameter, out value))
            return EngineError.InvalidArgument;
        if (!getOnly)
            Engine.KernelParameters[parameter] = *old;
        *old = value;
        return 0;
    }

    #endregion

    #region Files

    /// <summary>Opens the named file for writing, empty, as a stream that dfk_tmpclose closes.</summary>
    public static _iobuf* dfk_tmpfile(char* fileName, bool binary)
    {
        try
        {
            return (_iobuf*)Handles.New(new FileStream(new string(fileName), FileMode.Create, FileAccess.ReadWrite), sizeof(IntPtr));
        }
        catch (Exception e)
        {
            Engine.LastError = e;
            return null;
        }
    }

    /// <summary>Writes the header line that begins every source file.</summary>
    public static void dfk_writeDFAHeader(_iobuf* stream, iCharacterEncodingType encoding)
    {
        byte[] header = System.Text.Encoding.UTF8.GetBytes(Engine.FileHeader + "\r\n");
        Handles.Get<Stream>(stream).Write(header, 0, header.Length);
    }

    public static int dfk_tmpclose(_iobuf* tmpstream, char* fileName)
    {
        return dfk_closeStream(tmpstream);
    }

    #endregion

    #region Libraries and search path

    public static int dfk_createLibrary(char* libName, char* prettyName, char* libType, char** args, bool isLocked, bool isSystem, char* resourceAssembly, char* resourceCollection)
    {
        List<string> arguments = Handles.ToStrings(args);
        return Engine.DefineLibrary(Str(libName), Str(prettyName), Str(libType), arguments.Count != 0 ? arguments[0] : null,
                                    isLocked, isSystem, Str(resourceAssembly), Str(resourceCollection), null);
    }

    private static string Str(char* s)
    {
        return s == null ? null : new string(s);
    }

    /// <summary>The library of the name, or the error code that it isn't defined.</summary>
    private static int Library(char* libName, out EngineLibrary library)
    {
        library = Engine.FindLibrary(Str(libName));
        return library != null ? 0 : EngineError.NoSuchLibrary;
    }

    /// <summary>The library of the name, or the one defined at the location (its folder) given in its place.</summary>
    private static int LibraryAt(char* libName, out EngineLibrary library)
    {
        string location = Str(libName);
        library = Engine.FindLibrary(location) ?? (string.IsNullOrEmpty(location) ? null : Engine.Libraries.Find(l => string.Equals(
            l.Location.TrimEnd('/', '\\'), Path.GetFullPath(location).TrimEnd('/', '\\'), StringComparison.OrdinalIgnoreCase)));
        return library != null ? 0 : EngineError.NoSuchLibrary;
    }

    /// <summary>Adds a library to the search path, before the standard libraries.</summary>
    public static int dfk_addLibraryToPath(char* libName)
    {
        EngineLibrary library;
        int result = LibraryAt(libName, out library);
        if (result == 0 && !Engine.SearchPath.Contains(library))
        {
            int standard = Engine.SearchPath.FindIndex(l => Engine.StandardLibraries.Contains(l));
            Engine.SearchPath.Insert(standard >= 0 ? standard : Engine.SearchPath.Count, library);
        }
        return result;
    }

    public static int dfk_deleteLibrary(char* libName)
    {
        EngineLibrary library;
        int result = Library(libName, out library);
        if (result == 0)
        {
            Engine.SearchPath.Remove(library);
            Engine.Libraries.Remove(library);
        }
        return result;
    }

    public static int dfk_rescanLibrary(char* libName)
    {
        EngineLibrary library;
        int result = Library(libName, out library);
        return result != 0 ? result : Engine.Scan(library);
    }

    /// <summary>Reads a string property of a library into a new string.</summary>
    private static int LibraryString(char* libName, char** value_out, Func<EngineLibrary, string> property)
    {
        EngineLibrary library;
        int result = Library(libName, out library);
        *value_out = Handles.String(result == 0 ? property(library) ?? string.Empty : string.Empty);
        return result;
    }

    private static int LibraryFlag(char* libName, bool* value_out, Func<EngineLibrary, bool> property)
    {
        EngineLibrary library;
        int result = Library(libName, out library);
        *value_out = result == 0 && property(library);
        return result;
    }

    public static int dfk_libraryPrettyName(char* libName, char** prettyName_out)
    {
        return LibraryString(libName, prettyName_out, l => l.PrettyName);
    }

    public static int dfk_libraryLocationDescription(char* libName, char** locDesc_out)
    {
        return LibraryString(libName, locDesc_out, l => l.Location);
    }

    public static int dfk_libraryDefinedForProduct(char* libName, char** product_out)
    {
        return LibraryString(libName, product_out, l => l.Product);
    }

    public static int dfk_libraryHelpId(char* libName, char** helpId_out)
    {
        return LibraryString(libName, helpId_out, l => l.HelpId);
    }

    public static int dfk_libraryResourceAssembly(char* libName, char** resourceAssembly_out)
    {
        return LibraryString(libName, resourceAssembly_out, l => l.ResourceAssembly);
    }

    public static int dfk_libraryResourceCollection(char* libName, char** resourceCollection_out)
    {
        return LibraryString(libName, resourceCollection_out, l => l.ResourceCollection);
    }

    public static int dfk_libraryIsLocked(char* libName, bool* isLocked)
    {
        return LibraryFlag(libName, isLocked, l => l.Locked);
    }

    public static int dfk_libraryIsSystem(char* libName, bool* isSystem)
    {
        return LibraryFlag(libName, isSystem, l => l.IsSystem);
    }

    public static int dfk_libraryDefinedForAllUsers(char* libName, bool* isAllUsers)
    {
        return LibraryFlag(libName, isAllUsers, l => l.AllUsers);
    }

    public static bool dfk_isLibraryInPath(char* libName)
    {
        return Engine.SearchPath.Contains(Engine.FindLibrary(Str(libName)));
    }

    private static int LibraryNames(char* libName, uint objType, char*** names_out, bool loadedOnly)
    {
        EngineLibrary library;
        int result = LibraryAt(libName, out library);
        *names_out = result == 0 ? Handles.Strings(Engine.LibraryNames(library, objType, loadedOnly)) : null;
        return result;
    }

    public static int dfk_libraryGetAllNames(char* libName, uint objType, char*** names_out)
    {
        return LibraryNames(libName, objType, names_out, false);
    }

    /// <summary>The designs or functions of the library that are compiled now.</summary>
    public static int dfk_libraryGetActiveNames(char* libName, uint objType, char*** names_out)
    {
        return LibraryNames(libName, objType, names_out, true);
    }

    public static int dfk_libraryGetInstantiatedDesigns(char* libName, char*** names_out)
    {
        EngineLibrary library;
        int result = Library(libName, out library);
        *names_out = result == 0 ? Handles.Strings(Engine.InstantiatedDesigns(library)) : null;
        return result;
    }

    public static char** dfk_definedLibraries()
    {
        return Handles.Strings(Engine.Libraries.ConvertAll(l => l.Name));
    }

    public static char** dfk_librarySearchPath()
    {
        return Handles.Strings(Engine.SearchPath.ConvertAll(l => l.Name));
    }

    /// <summary>Sets the search path to the named libraries, in order; nothing changes if one isn't defined.</summary>
    public static int dfk_setLibrarySearchPath(char** libAndDirNames, bool recordIt)
    {
        List<EngineLibrary> path = new List<EngineLibrary>();
        foreach (string name in Handles.ToStrings(libAndDirNames))
        {
            EngineLibrary library = Engine.FindLibrary(name);
            if (library == null)
                return EngineError.NoSuchLibrary;
            if (!path.Contains(library))
                path.Add(library);
        }
        Engine.SearchPath.Clear();
        Engine.SearchPath.AddRange(path);
        return 0;
    }

    /// <summary>The library that holds a design (9) or function (50): its own if compiled, else the first of the search path.</summary>
    public static int dfk_getLibraryFor(uint desOrFuncName, uint objectType, char** libName_out)
    {
        string library = null;
        EngineDesign design;
        EngineFunction function;
        if (objectType == Engine.DesignType && Engine.Designs.TryGetValue(desOrFuncName, out design))
            library = design.Library;
        else if (objectType == Engine.FunctionType && Engine.Functions.TryGetValue(desOrFuncName, out function))
            library = function.Library;
        else
        {
            EngineLibrary holder = Engine.LibraryHolding(desOrFuncName, objectType);
            if (holder == null)
            {
                *libName_out = null;
                return objectType == Engine.DesignType ? EngineError.NoSuchDesign : EngineError.NoSuchFunction;
            }
            library = holder.Name;
        }
        *libName_out = Handles.String(library ?? string.Empty);
        return library != null ? 0 : EngineError.NoSuchLibrary;
    }

    /// <summary>Moves a compiled design to a library; it is stored there when saved.</summary>
    public static int dfk_addDesignToLibrary(uint d, char* libName)
    {
        EngineLibrary library;
        EngineDesign design = Engine.LoadDesign(d);
        int result = Library(libName, out library);
        if (design == null)
            return EngineError.NoSuchDesign;
        if (result == 0 && !string.Equals(design.Library, library.Name, StringComparison.OrdinalIgnoreCase))
        {
            design.Library = library.Name;
            design.LoadPath = null;
        }
        return result;
    }

    public static int dfk_addFunctionToLibrary(uint d, char* libName)
    {
        EngineLibrary library;
        EngineFunction function = Engine.LoadFunction(d);
        int result = Library(libName, out library);
        if (function == null)
            return EngineError.NoSuchFunction;
        if (result == 0 && !string.Equals(function.Library, library.Name, StringComparison.OrdinalIgnoreCase))
        {
            function.Library = library.Name;
            function.LoadPath = null;
        }
        return result;
    }

    public static int dfk_removeDesignFromLibrary(uint d, char* libName)
    {
        return RemoveFromLibrary(d, Engine.DesignType, libName);
    }

    public static int dfk_removeFunctionFromLibrary(uint d, char* libName)
    {
        return RemoveFromLibrary(d, Engine.FunctionType, libName);
    }

    /// <summary>Removes a design's or function's source from its library's folder; one never stored has none to remove.</summary>
    private static int RemoveFromLibrary(uint name, uint objType, char* libName)
    {
        EngineLibrary library;
        int result = Library(libName, out library);
        if (result != 0)
            return result;
        if (library.Locked)
            return EngineError.Locked;
        string path = Engine.Table(library, objType).getFileForName(name);
        if (path == null)
            return 0;
        result = Engine.Store(path, objType, name, null);
        return result != 0 ? result : Engine.Scan(library);
    }

    #endregion

    #region Library scanner

    /// <summary>The table entry of a design or function in the search path, or null.</summary>
    private static LM_table Scanned(uint name, uint objType)
    {
        EngineLibrary library = Engine.LibraryHolding(name, objType);
        return library != null ? Engine.Table(library, objType) : null;
    }

    public static int dfk_scannerGetDesignMixins(uint desName, ref IEnumerable<uint> names_out)
    {
        LM_table table = Scanned(desName, Engine.DesignType);
        return table != null ? table.GetMixins(desName, ref names_out) : EngineError.NoSuchDesign;
    }

    public static int dfk_scannerGetDesignAnnotations(uint desName, ref IDictionary<uint, string> annotations_out)
    {
        LM_table table = Scanned(desName, Engine.DesignType);
        return table != null ? table.GetAnnotations(desName, ref annotations_out) : EngineError.NoSuchDesign;
    }

    public static int dfk_scannerGetFunctionAnnotations(uint funName, ref IDictionary<uint, string> annotations_out)
    {
        LM_table table = Scanned(funName, Engine.FunctionType);
        return table != null ? table.GetAnnotations(funName, ref annotations_out) : EngineError.NoSuchFunction;
    }

    private static int ScannerIsLocked(uint name, uint objType, bool* isLocked_out)
    {
        EngineLibrary library = Engine.LibraryHolding(name, objType);
        *isLocked_out = library != null && Engine.IsLocked(library.Name, Engine.Table(library, objType).getFileForName(name));
        return library != null ? 0 : objType == Engine.DesignType ? EngineError.NoSuchDesign : EngineError.NoSuchFunction;
    }

    public static int dfk_scannerGetDesignIsLocked(uint desName, bool* isLocked_out)
    {
        return ScannerIsLocked(desName, Engine.DesignType, isLocked_out);
    }

    public static int dfk_scannerGetFunctionIsLocked(uint funName, bool* isLocked_out)
    {
        return ScannerIsLocked(funName, Engine.FunctionType, isLocked_out);
    }

    private static int ScannerLoadPath(uint name, uint objType, iSTRING* path_out)
    {
        LM_table table = Scanned(name, objType);
        SetIString(path_out, table != null ? table.getFileForName(name) : string.Empty);
        return table != null ? 0 : objType == Engine.DesignType ? EngineError.NoSuchDesign : EngineError.NoSuchFunction;
    }

    public static int dfk_scannerGetDesignLoadPath(uint desName, iSTRING* path_out)
    {
        return ScannerLoadPath(desName, Engine.DesignType, path_out);
    }

    public static int dfk_scannerGetFunctionLoadPath(uint funName, iSTRING* path_out)
    {
        return ScannerLoadPath(funName, Engine.FunctionType, path_out);
    }

    #endregion
}
