/*
 * Holds one table name token with its load path, its mixin tokens in the order they were added,
 * and its annotations keyed by token.
 */
using Autodesk.Intent.Kernel;
using System.Collections.Generic;

class LM_table_entry {

  private uint name__m;
  private List<uint> mixins__m;
  private IDictionary<uint, string> annotations__m;
  private string loadPath__m;

  internal unsafe LM_table_entry(uint name, char* file) {
    init(name, new string(file));
  }

  internal LM_table_entry(uint name, string file) {
    init(name, file);
  }

  private void init(uint name, string file) {
    name__m = name;
    loadPath__m = file;
    annotations__m = new Dictionary<uint, string>();
    mixins__m = new List<uint>();
  }

  public uint name() {
    return name__m;
  }

  public void addMixin(uint item) {
    mixins__m.Add(item);
  }

  public IEnumerable<uint> mixins() { 
    return mixins__m;
  }

  /// <summary>
  /// Returns the live map; ProcessAnnotations fills an entry by writing into it.
  /// </summary>
  public IDictionary<uint, string> annotations() {
    return annotations__m;
  }

  public string LoadPath{
    get{
      return loadPath__m;
    }
  }

  /// <summary>
  /// Writes each annotation as name = value to the debug output.
  /// </summary>
  public void DebugDumpAnnotations() {
    // Each key is turned back into token text for display.
    foreach (KeyValuePair<uint, string> pair in annotations__m)
      System.Diagnostics.Debug.WriteLine(string.Format("  {0} = {1}", new TokenID((int)pair.Key).AsString, pair.Value));
  }

}
