/*
 * Maps name tokens to table entries, each holding the file that declares the name, its mixins and
 * its annotations. Names reach the table from source scans through addEntry and from compiled
 * files through collectBinary. The first file to claim a name keeps it.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Autodesk.Intent.Kernel;

class LM_table {

  private Dictionary<uint, LM_table_entry> allEntries__m;

  public LM_table() {
    allEntries__m = new Dictionary<uint, LM_table_entry>();
  }

  public int addEntry(uint name, string file) {
    return addEntry(new LM_table_entry(name, file));
  }

  public int addEntry(LM_table_entry entry) {
    int result;
    // design names need to be unique
    uint entryName = entry.name();
    // Uniqueness is checked by looking up a path for the name, so the later of two files that
    // declare the same name is refused with 6.
    string existingPath = getFileForName(entryName);
    if (existingPath != null) {
      // duplicate entry, do not add
      // issue warning message upon return
      result = 6;
    } else {
      allEntries__m[entryName] = entry;
      result = 0;
    }

    return result;
  }

  public string getFileForName(uint tName) {
    LM_table_entry entry;
    if (!allEntries__m.TryGetValue(tName, out entry)) {
      return null;
    }
    return entry.LoadPath;
  }

  public void Clear() {
    allEntries__m.Clear();
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public bool hasItem(uint tName) {
    return allEntries__m.ContainsKey(tName);
  }

  public int GetMixins(uint tName, ref System.Collections.Generic.IEnumerable<uint> vecOut) {
    LM_table_entry entry;
    if (!allEntries__m.TryGetValue(tName, out entry)) {
      // 2 means the name is absent, and the ref argument is then left as the caller passed it.
      return 2;
    }
    // Hands out the entry's own list, not a copy.
    vecOut = entry.mixins();
    return 0;
  }

  public int GetAnnotations(uint tName, ref IDictionary<uint, string> annotations_out) {
    LM_table_entry entry;
    if (!allEntries__m.TryGetValue(tName, out entry)) {
      return 2;
    }
    annotations_out = entry.annotations();
    return 0;
  }

  /// <summary>
  /// The names in the table, in the order they were found.
  /// </summary>
  public IEnumerable<uint> names() {
    return allEntries__m.Keys;
  }

  public void DeleteName(uint tName) {
    allEntries__m.Remove(tName);
  }
  /// <summary>
  /// Adds the names that a compiled (.ikb) file holds: designs for filter 2, functions otherwise.
  /// </summary>
  public unsafe int collectBinary(string path, uint filter) {
    _iobuf* stream = null;
    iCharacterEncodingType encoding;
    uint* designNames = null, functionNames = null;
    long* designLocs = null, functionLocs = null;
    char* file = NativeKernelBridge.StrDup(path);
    char* mode = NativeKernelBridge.StrDup("rb");
    int result = NativeKernelBridge.openFile(file, mode, &stream, &encoding);
    if (result == 0) {
      result = NativeKernelBridge.readBinaryNames(stream, &designNames, &designLocs, &functionNames, &functionLocs);
      NativeKernelBridge.closeStream(stream);
    }
    if (result == 0) {
      // Walks the chosen native array up to its zero terminator, and a null array adds nothing.
      // addEntry's duplicate code is ignored here, so a name already present keeps its first file.
      for (uint* name = (filter == 2u ? designNames : functionNames); name != null && *name != 0; name++)
        addEntry(*name, path);
    }
    // The native buffers and both duplicated strings are freed whatever the open or read result.
    NativeKernelBridge.free(designNames);
    NativeKernelBridge.free(functionNames);
    NativeKernelBridge.free(designLocs);
    NativeKernelBridge.free(functionLocs);
    NativeKernelBridge.free(file);
    NativeKernelBridge.free(mode);
    return result;
  }
}
