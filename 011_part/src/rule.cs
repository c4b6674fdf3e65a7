/*
 * Keeps a static table of per-design counters keyed by design name. Callers register a name with
 * Add, record sizes with Increment, and read the table back through ToString, which pairs each
 * row's counts with a size looked up from the native design. Clear empties the table. Fixed-size
 * sequential structs follow, including MemNut, the size value passed to Increment.
 */
using System;
using System.Text;
using Autodesk.Intent.Kernel;
using System.Runtime.InteropServices;

internal partial class PartCounter
{
    /// <summary>
    /// Registering a name that is already present does nothing, so its existing counts survive.
    /// </summary>
    public static void Add(string designName) {
        if (!_table.ContainsKey(designName)) {
            _table.Add(designName, new PartCounterRow());
        }
    }

    public static void Clear() {
        _table.Clear();
    }

    public static bool HasDesign(string designName) {
        return _table.ContainsKey(designName);
    }

    /// <summary>
    /// The name must have been added since the last Clear; otherwise the dictionary indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public static void Increment(string designName, MemNut size) {
        _table[designName].Inc(size);
    }

    /// <summary>
    /// Each row is written as "name,instances,unmanaged,managed,designSize" followed by a newline.
    /// An empty table produces only "Grand totals:,0,0,0,0".
    /// </summary>
    public unsafe static string ToString()
    {
        StringBuilder buffer = null;

        buffer = new StringBuilder();
        int grandTotalInstances = 0;
        uint grandTotalUnmanagedBytes = 0;
        uint grandTotalManagedBytes = 0;
        uint grandTotalBytes = 0;

        foreach (System.Collections.Generic.KeyValuePair<string,PartCounterRow> d in _table) {
            string designName = d.Key;
            TokenID token = new TokenID(designName);
            // The design size comes from the native design found through a TokenID built from the
            // name, not from the counters.
            ulong des_size = Module1.dfk_desGetSize(Module1.dfk_getDesign((uint)(int)token, 0));

            int instances = d.Value.PartCount;
            uint unmanagedBytes = d.Value.TotalUnmanagedBytes;
            uint managedBytes = d.Value.TotalManagedBytes;

            grandTotalInstances += instances;
            grandTotalUnmanagedBytes += unmanagedBytes;
            grandTotalManagedBytes += managedBytes;
            // The last total column sums design sizes narrowed to uint. For example, sizes 100 and
            // 250 give 350.
            grandTotalBytes += (uint)des_size;
            buffer.AppendFormat("{0},{1},{2},{3},{4}\n", designName, instances, unmanagedBytes, managedBytes, des_size);
        }

        // The label fills the name column, so the totals line up under the per-design columns.
        buffer.AppendFormat("Grand totals:,{0},{1},{2},{3}\n",
                            grandTotalInstances,
                            grandTotalUnmanagedBytes,
                            grandTotalManagedBytes,
                            grandTotalBytes);

        return buffer.ToString();
    }
    
    private partial class PartCounterRow
    {
        private int _partCount;
        private uint _totalBytesU = 0;
        private uint _totalBytesM = 0;

        public int PartCount {
            get { return _partCount; }
        }

        public uint TotalBytes {
            // For example, 40 unmanaged plus 60 managed bytes gives 100.
            get { return _totalBytesU + _totalBytesM; }
        }

        public uint TotalUnmanagedBytes {
            get { return _totalBytesU; }
        }

        public uint TotalManagedBytes {
            get { return _totalBytesM; }
        }
    }

    /// <summary>
    /// Holds one row per distinct design name and is shared by every static member.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string,PartCounterRow> _table = new System.Collections.Generic.Dictionary<string,PartCounterRow>();
}

/// <summary>
/// The explicit Size makes the struct occupy 24 bytes even though only one field is declared.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size=24), System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.DebugInfoInPDBAttribute, Microsoft.VisualC.MiscellaneousBits(64)]
internal struct AutoBuffer
{
  private long cwj;
}
[StructLayout(LayoutKind.Sequential, Size=16), System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.DebugInfoInPDBAttribute, Microsoft.VisualC.MiscellaneousBits(64)]
[CLSCompliantAttribute(false)]
public struct MemNut
{
  private long cpl;
}
[Microsoft.VisualC.MiscellaneousBits(65), StructLayout(LayoutKind.Sequential, Size=128), System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.DebugInfoInPDBAttribute]
[CLSCompliantAttribute(false)]
public struct DF_Matrix
{
  private double cpa;
}
[Microsoft.VisualC.MiscellaneousBits(65), StructLayout(LayoutKind.Sequential, Size=128), System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.DebugInfoInPDBAttribute]
[CLSCompliantAttribute(false)]
public struct Frame
{
  private double cpc;
}
[StructLayout(LayoutKind.Sequential, Size=24), System.Runtime.CompilerServices.NativeCppClass, Microsoft.VisualC.MiscellaneousBits(65), Microsoft.VisualC.DebugInfoInPDBAttribute]
internal struct defevalPack
{
  private long cwi;
}
