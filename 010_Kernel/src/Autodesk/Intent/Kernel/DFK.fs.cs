/*
 * Small helper types: two read-only wrappers that each hold one string, a dictionary that maps
 * TokenID keys to raw pointers, and a set of CSlot objects. The dictionary stores pointers as
 * IntPtr so a managed Dictionary can hold them, and turns them back into pointers on lookup. The
 * dictionary and the set each render their contents as text through AsString.
 */
namespace Autodesk.Intent.Kernel {

using System;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk;
using Autodesk.Intent;
using Autodesk.Intent.Configuration;
using Autodesk.Intent.Kernel;
using System.Collections.Generic;

public class DataTypeNameHelper {
  String _Name;
  public DataTypeNameHelper(String name) {
    _Name = name;
  }
  public String NameString { get {
    String resultValue;
    String nameString;
    nameString = _Name;
    resultValue = nameString;
    return resultValue;
  } }
}
;

public class DataTypePartHelper {
  String _RefString;
  public DataTypePartHelper(String refString) {
    _RefString = refString;
  }
  public String RefString { get {
    String resultValue;
    String refString;
    refString = _RefString;
    resultValue = refString;
    return resultValue;
  } }
}
;

public class TDictionary {
  Dictionary<TokenID, IntPtr> MAP = default(Dictionary<TokenID, IntPtr>);
  public TDictionary() {
    MAP = new Dictionary<TokenID, IntPtr>();
  }
  public String AsString { get {
    String resultValue;
    String valueString;
    StringBuilder strBuilder = default(StringBuilder);
    Boolean first = true;
    IntPtr value = IntPtr.Zero;
    // Sets an initial size of about 16 characters per entry, and the builder grows past it when
    // needed.
    strBuilder = new StringBuilder(MAP.Count * 16);
    strBuilder.Append("[");
    foreach (TokenID key in MAP.Keys)
    {
      // Writes a separator before every entry but the first, so two entries give [a:1, b:2] and an
      // empty map gives [].
      if (!first)
        strBuilder.Append(", ");
      else
        first = false;
      strBuilder.Append(key.ToString());
      strBuilder.Append(":");
      value = MAP[key];
      // IntPtr.ToString prints the address as a decimal number.
      strBuilder.Append(value.ToString());
    };
    strBuilder.Append("]");
    valueString = strBuilder.ToString();
    resultValue = valueString;
    return resultValue;
  } }
  public unsafe void Add(TokenID key, void* value) {
    IntPtr ptr = new IntPtr(value);
    // Dictionary.Add throws ArgumentException on a duplicate key rather than overwriting it.
    MAP.Add(key, ptr);
  }
  /// <summary>
  /// Marshals the result as a single byte for native callers.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public bool ContainsKey(TokenID key) {
    bool resultValue;
    unsafe {
      resultValue = MAP.ContainsKey(key);
    }
    return resultValue;
  }
  [return: MarshalAs(UnmanagedType.U1)]
  public bool Remove(TokenID key) {
    bool resultValue;
    unsafe {
      resultValue = MAP.Remove(key);
    }
    return resultValue;
  }
  public unsafe void* this[TokenID key] { get {
    void* resultValue;
    void* value = default(void*);
    // A missing key throws KeyNotFoundException, so call ContainsKey first when the key may be
    // absent.
    IntPtr ptr = MAP[key];
    value = ptr.ToPointer();
    resultValue = value;
    return resultValue;
  } }
}
;

public class SlotHashSet : HashSet<CSlot> {
  public SlotHashSet(IEnumerable<CSlot> slots) : base(slots){
  }
  public SlotHashSet() {
  }
  public String AsString { get {
    String resultValue;
    StringBuilder strBuilder = default(StringBuilder);
    strBuilder = new StringBuilder(1000);
    foreach (CSlot slot in this)
    {
      // Puts each slot on its own line, indented by two spaces; an empty set yields an empty
      // string.
      strBuilder.Append("  " + slot.RefChainString + "\n");
    };
    resultValue = strBuilder.ToString();
    return resultValue;
  } }
}
}
