using System;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Autodesk.Intent.Kernel {
  public static partial class DFKWrapper {
    /// <summary>
    /// Gets a part based on a canonical reference.
    /// The part will be updated, if necessary, in order to get its handle.
    /// </summary>
    public unsafe static void* GetPart(TokenIDList canonRef)
    {
        // The native chain is freed in the finally block, after the part pointer has been read.
        uint* pCanonRef = TokenIDList.FromList(canonRef);
        try
        {
            return GetPart(pCanonRef);
        }
        finally
        {
            NativeKernelBridge.free(pCanonRef);
        }
    }

    /// <summary>
    /// Gets a part based on a canonical reference.
    /// No rule evaluation in the dependency chain of the petitioned part is forced.
    /// </summary>
    unsafe private static void* GetPartNoEval(TokenIDList canonRef)
    {
        void* part;
        // Same marshalling as GetPart, but this overload resolves through the path that forces no
        // rule evaluation.
        uint* pCanonRef = TokenIDList.FromList(canonRef);
        part = GetPartNoEval(pCanonRef);
        NativeKernelBridge.free(pCanonRef);
        return part;
    }

  }

  /// <summary>
  /// Utils contains general utility methods
  /// </summary>
  public static partial class Utils {
    private static System.Resources.ResourceManager rm;

    /// <summary>
    /// Returns the error message for the given error code
    /// </summary>
    unsafe public static string Error_String(int errorCode) {
      return new string(NativeKernelBridge.error_string(errorCode));
    }

    /// <summary>
    /// Returns the error message for the most recent error on the last failed API call
    /// </summary>
    unsafe public static string GetErrorMessage() {
      return new string(NativeKernelBridge.getErrorMessage());
    }

    /// <summary>
    /// Throw an exception from managed code
    /// </summary>
    internal static void ThrowException(string messageString, int hr) {
      throw new System.Runtime.InteropServices.COMException(messageString, hr);
    }

    internal static void ThrowException(string messageString) {
      throw new Exception(messageString);
    }

    /// <summary>
    /// Return a string from the standard resource DLL by its identifier.
    /// </summary>
    internal static string GetResourceString(string stringId) {
      // First check to see if the resource manager exists, create if not
      if (rm == null)
        rm = new System.Resources.ResourceManager("DFK_CLI.Resources", System.Reflection.Assembly.GetExecutingAssembly());

      return rm.GetString(stringId);
    }

    internal static uint GetToken(string name) {
      return (uint)(int)new TokenID(name);
    }

    public static void ErrorMessage(string d) {
      NativeKernelBridge.EPrintf(d);
    }
    /// <summary>
    /// Whether a design (objType 9) or function (objType 50) of the given name is loaded or can be
    /// loaded from a library.
    /// </summary>
    unsafe internal static bool Has(string name, uint objType) {
      uint token = GetToken(name);
      if (objType == 9u ? NativeKernelBridge.hasDesign(token) : NativeKernelBridge.hasFunction(token) != 0)
        return true;
      char* libName = null;
      int result = NativeKernelBridge.getLibraryFor(token, objType, &libName);
      if (libName != null)
        NativeKernelBridge.free(libName);
      return result == 0;
    }

    /// <summary>
    /// Returns the header line the kernel writes at the top of the files it saves.
    /// </summary>
    unsafe public static string GetFileHeaderLine() {
      string path = System.IO.Path.GetTempFileName();
      char* fileName = NativeKernelBridge.StrDup(path);
      try {
        _iobuf* stream = NativeKernelBridge.tmpfile(fileName, false);
        NativeKernelBridge.writeDFAHeader(stream, default(iCharacterEncodingType));
        NativeKernelBridge.tmpclose(stream, fileName);
        return System.IO.File.ReadAllText(path);
      }
      finally {
        NativeKernelBridge.free(fileName);
        System.IO.File.Delete(path);
      }
    }

    /// <summary>
    /// Returns rootWord followed by the first number that makes a name no design, function, part or
    /// rule of the session has.
    /// </summary>
    public static string UniqueName(string rootWord) {
      string name;
      int i = 1;
      do {
        name = rootWord + i++;
      } while (Has(name, 9u) || Has(name, 50u) || Engine.NameInUse(name));
      return name;
    }

    /// <summary>
    /// Makes a valid name of a proposed one: characters other than letters, digits and '_'
    /// become '_', and a name that does not start with a letter gets an 'x' in front.
    /// </summary>
    public static string CoerceName(string rootWord) {
      string name = System.Text.RegularExpressions.Regex.Replace(rootWord ?? string.Empty, @"[^A-Za-z0-9_]", "_");
      if (name.Length == 0 || !char.IsLetter(name[0]))
        name = "x" + name;
      return name;
    }
  } // end class Utils

  /// <summary>
  /// Implements DesignAnnotationCache class.
  /// </summary>
  public sealed class DesignAnnotationCache : IDisposable {
    private static Dictionary<string, NameValueCollection> s_cache;
    private static int s_instances;

    /// <summary>
    /// Initializes a new instance of the DesignAnnotationCache class.
    /// </summary>
    public DesignAnnotationCache() {
      // A count of zero or below means no dictionary exists yet, so a fresh, empty one is made.
      if (s_instances <= 0) {
        s_cache = new Dictionary<string, NameValueCollection>();
      }
      s_instances++;
    }

    /// <summary>
    /// Releases this instance; the cache is dropped when no instance is left.
    /// </summary>
    private void ReleaseInstance() {
      s_instances--;
      // Setting the cache to null after clearing returns the class to the state where every lookup
      // misses.
      if (s_instances <= 0) {
        DesignAnnotationCache.s_cache.Clear();
        DesignAnnotationCache.s_cache = null;
      }
    }

    /// <summary>
    /// Gets the annotation information from cache.
    /// </summary>
    /// <param name="designName">design name</param>
    /// <param name="value">annotation information</param>
    internal static bool TryGetValue(string designName, ref NameValueCollection value) {
      if (s_cache == null)
        return false;
      return s_cache.TryGetValue(designName, out value);
    }

    internal static void Add(string designName, NameValueCollection value) {
      if (s_cache == null)
        return;
      // Dictionary.Add throws on a duplicate key, so callers must add only after a missed lookup.
      s_cache.Add(designName, value);
    }

    internal static void Clear(string designName) {
      if (s_cache == null)
        return;
      s_cache.Remove(designName);
    }

    /// <summary>
    /// Releases the cache instance.
    /// </summary>
    protected void Dispose(bool disposing) {
      if (disposing) {
        ReleaseInstance();
      }
    }

    /// <summary>
    /// Releases the cache instance.
    /// </summary>
    public void Dispose() {
      // Take yourself off the Finalization queue 
      // to prevent finalization code for this object
      // from executing a second time.
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Implements GetDesignMixinsCache class.
  /// </summary>
  public sealed class GetDesignMixinsCache : IDisposable {
    private static Dictionary<TokenID, TokenIDList> s_cache;
    private static int s_instances;

    /// <summary>
    /// Initializes a new instance of the GetDesignMixinsCache class.
    /// </summary>
    public GetDesignMixinsCache() {
      if (s_instances <= 0) {
        s_cache = new Dictionary<TokenID, TokenIDList>();
      }
      s_instances = s_instances + 1;
    }

    /// <summary>
    /// Releases this instance; the cache is dropped when no instance is left.
    /// </summary>
    private void ReleaseInstance() {
      s_instances = s_instances - 1;
      if (s_instances <= 0) {
        GetDesignMixinsCache.s_cache.Clear();
        GetDesignMixinsCache.s_cache = null;
      }
    }

    internal static bool TryGetValue(TokenID designToken, ref TokenIDList value) {
      if (s_cache == null)
        return false;

      return s_cache.TryGetValue(designToken, out value);
    }

    internal static void Add(TokenID designToken, TokenIDList value) {
      if (s_cache == null)
        return;

      // Throws on a duplicate token, so callers must add only after a missed lookup.
      s_cache.Add(designToken, value);
    }

    /// <summary>
    /// Releases the cache instance.
    /// </summary>
    protected void Dispose(bool disposing) {
      if (disposing) {
        ReleaseInstance();
      }
    }

    /// <summary>
    /// Releases the cache instance.
    /// </summary>
    public void Dispose() {
      // Take yourself off the Finalization queue 
      // to prevent finalization code for this object
      // from executing a second time.
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
} // namespace Autodesk.Intent.Kernel
