/*
 * Scans a directory's design source files for design declarations and records each design's name,
 * source path, annotations and mixins in the shared loader table. The base TableBuilder drives the
 * scan, calls SetupRegex once during construction and hands each regex match to OnRegexMatch. The
 * filter value 2 passed to the base selects design names when a compiled file is read. The V3 and
 * V2 patterns are static, so the first builder that needs one builds it and every later builder
 * shares it.
 */
using System;
using System.Text.RegularExpressions;
using Autodesk.Intent.Kernel;

unsafe internal class DesignTableBuilder : TableBuilder
{
    unsafe public DesignTableBuilder(char* dir, LM_table designTable, bool isV3)
        : base(dir, designTable, isV3, 2u)
    {
    }

    // Defign: <name> or DefClass: <name>
    private static Regex V2_Regex;
    
    // Design <name> [: <mixin list>] [' Comment'].
    private static Regex V3_Regex;
    
    override protected void SetupRegex()
    {
        RegexOptions regexOptions =
                  RegexOptions.IgnoreCase
                | RegexOptions.Singleline
                | RegexOptions.IgnorePatternWhitespace;

        if (m_isV3)
        {
            if (V3_Regex == null)
            {
                // With IgnorePatternWhitespace, the layout spaces and # notes below are not part
                // of the pattern. For "<a=1> Design Box : Part Shape 'note", design is Box, mixins
                // is " Part Shape " because the mixin group stops at the apostrophe, and comment
                // is "'note".
                V3_Regex = new Regex(@"
                    ^(<(?<annotations>.+)>\s*)?     # capture optional annotations
                     Design                         # the word 'Design'
                     \s+                            # delimiting whitespace
                     (?<design>[^\s:]+)             # design name (no whitespace or colon)
                    (\s*:(?<mixins>[^']+))?         # capture optional mixins.
                     (?<comment>'.+)?               # capture the comment (if any)
                    $"
                    , regexOptions);
            }
            m_regex = V3_Regex;
        }
        else
        {
            if (V2_Regex == null)
            {
                // The pattern is not anchored at the end: "DefClass: Box (x)" matches with design
                // Box, and anything after the name is ignored.
                V2_Regex = new Regex(@"
                     ^\s*                       # leading whitespace
                     (Defign|DefClass):          
                     \s*                        # 0 or more blank chars
                     (?<design>[^\s\(]+)        # design name (no whitespace or paren)
                    "
                    , regexOptions);
            }
            m_regex = V2_Regex;
        }
    }

    override protected bool OnRegexMatch(Match match)
    {
        bool shouldPreserveFile = true;

        // A V3 builder skips the declaration when the current file is not marked V3; it adds
        // nothing but still keeps the file.
        if (m_isV3 && !m_fileIsV3)
        {
            return shouldPreserveFile;
        }


        LM_table_entry tableEntry = null;
        Group annotations = null;
        Group mixins      = null;
        Group commentGroup = null;

        string designName = match.Groups["design"].Value;
        TokenID tID = new TokenID(designName);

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
                        string.Format("Design {0}: Annotations = {1}",
                            designName, annotations.Value));
                    System.Diagnostics.Debug.WriteLine("Parsed annotations:");
                    tableEntry.DebugDumpAnnotations();
                }
            }
            else
            {
                // An optional group that did not match reports an empty Value.
                System.Diagnostics.Debug.Assert((annotations.Value.Length == 0));
            }
 
            mixins = match.Groups["mixins"];
            if (mixins.Success)
            {
                ProcessMixins(tableEntry, mixins.Value);
            }
            else
            {
                System.Diagnostics.Debug.Assert((mixins.Value.Length == 0));
            }

            commentGroup = match.Groups["comment"];
            if (commentGroup.Success)
            {
                // The comment is only written to debug output; nothing from it is stored in the
                // entry.
                System.Diagnostics.Debug.WriteLine(
                  string.Format("Found comment at end of mixin list {0}: '{1}'",
                     designName, commentGroup.Value));
            }
        }
    
        // Add the entry for the item in the .ikb loader table.
    
        int result = m_table.addEntry(tableEntry);

        // 6 means the name was already in the table. The first entry is kept, and this declaration
        // is only reported together with the other file's path.
        if (result == 6) {
            string duplicateFile = m_table.getFileForName((uint)tID);
            string resName = Utils.GetResourceString("Warning_DuplicateDesign");
            object[] args = { m_directory.FullName, designName, m_currentFile.Name, duplicateFile };
            string msg = string.Format(resName, args);
            NativeKernelBridge.EPrintf(msg);
        }

        return shouldPreserveFile;
    }

    // Add each mixin name to the entry's mixin list:
    static private void ProcessMixins(LM_table_entry tableEntry, string mixins)
    {
        // Split() with no arguments splits on each whitespace character, so runs of spaces give
        // empty strings, which the check below drops; " Part  Shape " yields Part and Shape.
        string[] mixinList = mixins.Trim().Split(/*on whitespace*/);
        foreach (string mixin in mixinList)
        {
            if (!string.IsNullOrEmpty(mixin))
            {
                TokenID tID = new TokenID(mixin);
                tableEntry.addMixin((uint)tID);
            }
        }
    }
}
