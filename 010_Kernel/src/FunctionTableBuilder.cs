/*
 * Scans a directory's function source files for function declarations and records each function's
 * name and source path, plus any V3 annotations, in the shared loader table. It plugs into the
 * TableBuilder scan the same way the design builder does. It passes filter 4, so compiled files
 * contribute their function names. Both patterns are static and are built once, on first use.
 */
using System.Text.RegularExpressions;
using Autodesk.Intent.Kernel;

unsafe internal class FunctionTableBuilder : TableBuilder
{
    unsafe public FunctionTableBuilder(char* dir, LM_table functionTable, bool isV3)
        : base(dir, functionTable, isV3, 4u)
    {
    }

    private static Regex V2_Regex;
    private static Regex V3_Regex;

    override protected void SetupRegex()
    {
        RegexOptions regexOptions =
                  RegexOptions.IgnoreCase
                | RegexOptions.Singleline
                | RegexOptions.IgnorePatternWhitespace;

        if (m_isV3)
        {
            // Function <func name> (Arg syntax).
            if (V3_Regex == null)
            {
                // An open paren is required after the name: "Function area (x)" gives func area,
                // while a name with no paren after it does not match.
                V3_Regex = new Regex(@"
                    ^(<(?<annotations>.+)>\s*)?     # capture optional annotations
                     Function                       # the word 'Function'
                     \s+                            # delimiting whitespace
                     (?<func>[^\s\(]+)              # function name
                     \s*                            # optional whitespace
                     \(                             # must have an open paren
                    "
                    , regexOptions);
            }
            m_regex = V3_Regex;
        }
        else
        {
            // defun: <func name> (V2 Syntax).
            if (V2_Regex == null)
            {
                // Built without IgnorePatternWhitespace; "defun: area(" gives func area.
                V2_Regex = new Regex(@"^\s*defun:\s*(?<func>[^\s\(]+)\s*\(",
                    RegexOptions.IgnoreCase | RegexOptions.Singleline);
            }
            m_regex = V2_Regex;
        }
    }

    override protected bool OnRegexMatch(Match match)
    {
        LM_table_entry tableEntry = null;
        Group annotations = null;

        // Function entries never get mixins; only the name, the path and any annotations are kept.
        string funcName = match.Groups["func"].Value;
        TokenID tID = new TokenID(funcName);

        tableEntry = new LM_table_entry((uint)tID,
                                     m_currentFile.FullName);
        if (m_isV3)
        {
            annotations = match.Groups["annotations"];
            if (annotations.Success)
            {
                ProcessAnnotations(tableEntry, annotations.Value);
                if (m_debugOutput)
                {
                    System.Diagnostics.Debug.WriteLine(
                        string.Format("Function {0}: Annotations = {1}",
                            funcName, annotations.Value));
                    System.Diagnostics.Debug.WriteLine("Parsed annotations:");
                    tableEntry.DebugDumpAnnotations();
                }
            }
            else
            {
                System.Diagnostics.Debug.Assert((annotations.Value.Length == 0));
            }
        }

        // 6 means another file already declared the name; the first entry stays, and the clash is
        // reported with both files.
        int result = m_table.addEntry(tableEntry);
        if (result == 6)
        {
            string duplicateFile = m_table.getFileForName((uint)tID);
            string resName = Utils.GetResourceString("Warning_DuplicateFunction");
            object[] args = { m_directory.FullName, funcName, m_currentFile.Name, duplicateFile };
            string msg = string.Format(resName, args);
            NativeKernelBridge.EPrintf(msg);
        }

        // Every declaration, whether added or duplicate, keeps the file for further processing.
        return true;  // preserve the file
    }
}
